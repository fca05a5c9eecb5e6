/// <summary>
/// One saved letter with a flag for whether it is finished.
/// </summary>
public class LetterStatus
{
	public char letter;

	public bool finish;
}
