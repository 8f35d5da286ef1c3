/*
 * Exception for template orientation manager failures, with an optional inner exception.
 */
namespace PhotoTestTool2.TemplateExport.OrientationManager;

using Photoshop;


[Serializable]
public class TemplateOrientationManagerException(string message, Exception innerException) : Exception(message, innerException)
{
    public TemplateOrientationManagerException(string message) : this(message, null)
    {
    }
}
