/*
 * Represents one console command row: it keeps the input and label texts and, on click, runs the
 * delegate ConsoleDialog set through SetAction, then shows a success message.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsoleItem : MonoBehaviour {
   
    
    public Text InpuText;
    public Text buttontext;
    public Button buton;
    ConsoleDialog.Handler action;
	// Use this for initialization
	void Start () {
    }
    public void ClickButton() {
        action();
        UiManager.Instance.ShowMessage("成功");
    }
    public Text GetInputString() {
        return InpuText;
    }
    public void SetAction(string text,ConsoleDialog.Handler action) {
        this.action = action;
        buttontext.text = text;
    }
}
