/*
 * Empty marker type: FileExtensionInfo maps the .unity extension to it.
 */
namespace BrisaFen.Editor.VersionControl
{
	public class DefaultAsset
	{
	
	}
}
