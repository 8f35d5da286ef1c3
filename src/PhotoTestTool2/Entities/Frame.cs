/*
 * Holds -1 as the default frame ID value.
 */
namespace PhotoTestTool2.Entities
{
    public static class Frame
    {
        public const int DefaultID = -1;
    }
}
