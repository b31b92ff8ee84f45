/*
 * Smooths a Rigidbody2D's horizontal velocity toward a target while keeping its vertical velocity.
 */
using UnityEngine;

public class MovementPlaceholder : MonoBehaviour
{
    [Range(0f, 0.3f)]
    [SerializeField]
    private float m_MovementSmoothing = 0.05f;

    private Rigidbody2D m_Rigidbody2D;
    private Vector3 m_Velocity = Vector3.zero;

    private void Awake()
    {
        m_Rigidbody2D = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
    }

    public void Move(float move)
    {
        Vector3 targetVelocity = new Vector2(move * 10f, m_Rigidbody2D.velocity.y);
        // Move(0.5) aims for an x velocity of 5. m_Velocity carries SmoothDamp's state between
        // calls, so it must persist.
        m_Rigidbody2D.velocity = Vector3.SmoothDamp(m_Rigidbody2D.velocity, targetVelocity, ref m_Velocity, m_MovementSmoothing);
    }
}
