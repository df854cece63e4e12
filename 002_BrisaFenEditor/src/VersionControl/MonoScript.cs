/*
 * Empty marker type: FileExtensionInfo maps the .cs and .js extensions to it.
 */
namespace BrisaFen.Editor.VersionControl
{
	public class MonoScript
	{
	
	}
}
