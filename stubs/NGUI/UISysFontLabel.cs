// Stand-in for UISysFontLabel, the system-font label used beside NGUI: it keeps its text.
using UnityEngine;

public class UISysFontLabel : MonoBehaviour
{
	public string Text { get; set; } = "";
}
