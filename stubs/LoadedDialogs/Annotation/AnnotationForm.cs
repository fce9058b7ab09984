// Stand-in for Lornevia.EchoSounderViews.Annotation.AnnotationForm in the host's Annotation.dll (annotation dialog): a plain window that names itself.
namespace Lornevia.EchoSounderViews.Annotation
{
	public class AnnotationForm : LoadedDialogs.PlainDialog
	{
	}
}
