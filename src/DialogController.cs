using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DialogController : MonoBehaviour{

    [Serializable]
    public class StringAndSingleDialog{
        public string name;
        public SingleDialog gameobject;

    }
    public List<StringAndSingleDialog> dialogPrefabs;
    private Dictionary<string, SingleDialog> dialogDict;

    private int dialogCounter;

    private string[] dialogs;
    private SingleDialog shown;

    public void Update(){
        if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Mouse0)){
            Next();
        }
    }

    public void Setup(string inputFileName){
        dialogCounter = 0;
        enabled = true;
        dialogs = null;

        dialogDict = new Dictionary<string, SingleDialog>();
        foreach(var sd in dialogPrefabs){
            // Add throws on a duplicate name, so every prefab name must be unique.
            dialogDict.Add(sd.name, sd.gameobject);
        }

        string inputPath = Application.streamingAssetsPath + Path.DirectorySeparatorChar +"dialogs" + Path.DirectorySeparatorChar  + inputFileName;

        Debug.Log(inputPath);
        shown = null;

        if(File.Exists(inputPath)){
            string text = File.ReadAllText(inputPath);
            // A file "A=Hi$B=Bye$--END--" gives three entries; Trim in Next strips whitespace and
            // line breaks around each one.
            dialogs = text.Split('$');
            return;
        }

        var futureState = GameController.instance.GetNextExpectedState();
        enabled = false;
        GameController.instance.ChangeToState(futureState);
        
    }
    
    public void Next(){
        if(dialogs == null)
            return;
        if(dialogCounter >= dialogs.Length){
            Debug.LogError("Run out of dialog");
            return;
        }
            

        string nextLine = dialogs[dialogCounter++].Trim();
        if(nextLine == "--END--"){
            if(shown != null)
                shown.Hide();
            var futureState = GameController.instance.GetNextExpectedState();
            enabled = false;
            GameController.instance.ChangeToState(futureState);
            return;
        }

        string[] keyAndText = nextLine.Split('=', 2);
        string key = keyAndText[0].Trim();
        // A line with no '=' makes this index throw; the text keeps any further '='.
        string text = keyAndText[1].Trim();


        // An unknown key throws KeyNotFoundException before the previous panel is hidden.
        SingleDialog next = dialogDict[key];
        if(shown != null)
            shown.Hide();
        next.Show();
        next.SetText(text);
        next.SetName(key);
        shown = next;
    }

}
