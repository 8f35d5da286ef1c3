/*
 * Fixed file names used by the program: two template XML files and a metadata text file.
 */
namespace PhotoTestTool2.Entities
{
    public static class Files
    {
        public const string InsertTemplate    = "inserttemplate.xml";
        public const string AnimationTemplate = "animationtemplate.xml";
        public const string Meta = "meta.txt";
    }
}
