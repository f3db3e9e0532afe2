/// <summary>
/// Holds an article's text fields as public mutable strings; Tags stays null until assigned.
/// </summary>
public class ArticleRecord {

    public string Title;
    public string Subtitle;
    public string[] Tags;
    public string Author;
    public string Summary;
    public string Category;
    public string Location;
    public string Note;
    public string Label;
}
