/*
 * Mirrors player health in a fill bar and the count of killed harmless creatures in text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GUIController : MonoBehaviour
{
    public TextMeshProUGUI harmlessCounter;
    public Image healthBar;

    float maxHp;

    private void Start() {
        PlayerControls.player.hp.onChanged.AddListener(OnHealthChanged);
        maxHp = PlayerControls.player.hp.MaxHealth;
    }

    public void HarmlessCntChanged(int alive, int all, int dead){

        harmlessCounter.text = dead.ToString();
    }

    public void OnHealthChanged(float amount){
        // Health 3 of max 5 gives a fill of 0.6.
        healthBar.fillAmount = amount / maxHp;
    }
}
