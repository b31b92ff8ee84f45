/*
 * Ends the level through GameController.OnSceneExit when an object with PlayerControls enters the
 * trigger.
 */
using UnityEngine;

public class SceneExit : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision) {
        
        if(collision.TryGetComponent<PlayerControls>(out var player)){
            GameController.instance.OnSceneExit();
        }
    }
}
