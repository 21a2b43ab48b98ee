/*
 * Carries one article class; a test adds top classes with ParentID 0 and expects Child to read 1
 * after one subclass is added.
 */
namespace Common.Entities
{
    public class ClassData
    {
        public int ClassID { get; set; }
        public string ClassName { get; set; }
        public int ParentID { get; set; }
        public int Child { get; set; }
        public int LastNode { get; set; }
        public string Example { get; set; }
    }
}
