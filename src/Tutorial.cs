/// <summary>
/// What an unlock popup explains: a header and a text, both language keys.
/// </summary>
public class Tutorial
{
    public string headerText;
    public string tutorialText;

    public Tutorial(string headerText, string tutorialText)
    {
        this.headerText = headerText;
        this.tutorialText = tutorialText;
    }
}
