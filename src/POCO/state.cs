/*
 * Four states numbered 0–3; Unchanged, being 0, is the default value.
 */
namespace POCO
{
    public enum state
    {
        Unchanged = 0,

        Added = 1,

        Modified = 2,

        Deleted = 3
    }
}
