/// <summary>
/// Settings FMain saves as XML; times are minutes, lwhite makes left start.
/// </summary>
public class ApplicationSettings
{
	public string title;
	public string lusername;
	public string rusername;
	public int ltime;
	public int rtime;
	public bool lwhite;
	public ColorData backcolor;
	public ColorData forecolor;

	public ApplicationSettings()
	{

	}
}
