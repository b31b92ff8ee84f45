/*
 * A dialog panel that DialogController shows or hides by toggling its GameObject, and fills with a
 * speaker name and a line through two TextMeshPro fields.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SingleDialog : MonoBehaviour
{

    public TextMeshProUGUI text;
    public TextMeshProUGUI name;

    public void Show(){
        this.gameObject.SetActive(true);
    }
    
    public void Hide(){
        this.gameObject.SetActive(false);
    }
    public void SetText(string text){
        this.text.text = text;
    }
    public void SetName(string name){
        this.name.text = name;
    }

}
