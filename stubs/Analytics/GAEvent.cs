// Stand-in for the Google Analytics plugin's event: it only carries its three parts.
public class GAEvent
{
	public string Category { get; private set; }
	public string Action { get; private set; }
	public string Label { get; private set; }

	public GAEvent( string category, string action, string label )
	{
		Category = category;
		Action = action;
		Label = label;
	}

	public override string ToString()
	{
		return string.Format( "GAEvent {0} / {1} / {2}", Category, Action, Label );
	}
}
