/*
 * Dialog that, as soon as it starts, fills its text with one unfinished answer taken from the
 * current play session.
 */
using UnityEngine.UI;
public class AnswerDialog : Dialog
{
    public Text answerText;
    protected override void Start()
    {
        base.Start();
        GiveAnswer();
    }
    void GiveAnswer()
    {
        answerText.text = PlayMaster.instance.GetAnUnFinishAnswer();
    }

	public override void CloseDialog ()
	{
		base.CloseDialog ();
		BetaLog.Log.Info ("close---------");
	}
}
