/*
 * Moves the player from raw input axes and turns bodyTrans toward the mouse. Update reads input
 * and aims; FixedUpdate applies velocity and toggles the footsteps object. Start subscribes to
 * GameController's pause event, which needs GameController.Awake to have run.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float speed = 10f;

    float horizontal, vertical;
    Rigidbody2D body;

    public GameObject footstepsSource;

    public Transform bodyTrans;
    Camera cam;

    // Start is called before the first frame update
    void Start()
    {
        body = GetComponent<Rigidbody2D>();
        cam = Camera.main;

        GameController.instance.onGamePause.AddListener(GamePaused);

    }

    void GamePaused(){
        footstepsSource.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        horizontal = Input.GetAxisRaw("Horizontal");
        vertical = Input.GetAxisRaw("Vertical");

        // rotation of the weapon
        Vector3 mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0f;
        Vector3 aimDirection = mousePos - bodyTrans.position;

        float angle = Mathf.Atan2(aimDirection.y, aimDirection.x) * Mathf.Rad2Deg;
        bodyTrans.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    private void FixedUpdate()
    {
        if(horizontal != 0 || vertical != 0)
        {
            footstepsSource.SetActive(true);
        }
        else
        {
            footstepsSource.SetActive(false);
        }
        // Normalizing keeps diagonals at speed: input (1, 1) becomes about (0.71, 0.71) times
        // speed, not 1.41 times.
        body.velocity = new Vector2 (horizontal,vertical).normalized * this.speed;
    }
}
