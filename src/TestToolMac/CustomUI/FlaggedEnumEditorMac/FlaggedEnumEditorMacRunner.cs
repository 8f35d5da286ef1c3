/*
 * Type editor that sets its XibName to the flagged-enum cell view.
 */
namespace TestToolMac.CustomUI.FlaggedEnumEditorMac;

public class FlaggedEnumEditorMacRunner : MacPropertyGrid.MacTypeEditor
{
	public FlaggedEnumEditorMacRunner()
	{
		XibName = "FlaggedEnumEditorMacCellView";
	}
}
