/*
 * Checks ClassSystem on the live database: a top class and one subclass are added, found through
 * each lookup, renamed and removed. An id above the largest present one shows that updating or
 * deleting an absent class reports false.
 */
using System;
using System.Linq;
using BLL.System;
using Common.Entities;
using Xunit;

namespace BackEnd.Tests
{
    public class ClassTests
    {
        readonly ClassSystem classes = new ClassSystem();

        [Fact]
        public void Classes_AreAddedListedFoundReworkedAndDeleted()
        {
            string name = "国内" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // AddClass reports 1 for a successful insert.
            Assert.Equal(1, classes.AddClass(new ClassData { ClassName = name, ParentID = 0, LastNode = 0, Example = "顶级" }));
            ClassData top = classes.GetClassList().Cast<ClassData>().Single(c => c.ClassName == name);
            classes.AddClass(new ClassData { ClassName = name + "子", ParentID = top.ClassID, LastNode = 1, Example = "" });

            // GetClassData takes a parent id and lists its children; the new top class has only
            // this one.
            ClassData sub = classes.GetClassData(top.ClassID).Cast<ClassData>().Single();
            Assert.Equal(name + "子", sub.ClassName);
            Assert.Equal(1, sub.LastNode);
            // GetClassDataID returns the single class, with Child at 1 for its one subclass.
            ClassData found = classes.GetClassDataID(top.ClassID);
            Assert.Equal(1, found.Child);
            Assert.Equal("顶级", found.Example);
            // GetClassOneTitle lists top classes only, so the subclass must be missing from it.
            Assert.Contains(classes.GetClassOneTitle(), c => c.ClassID == top.ClassID);
            Assert.DoesNotContain(classes.GetClassOneTitle(), c => c.ClassID == sub.ClassID);

            ClassData parent = classes.GetParent(sub.ParentID);
            Assert.Equal(top.ClassID, parent.ClassID);
            Assert.Equal(name, parent.ClassName);

            sub.ClassName = name + "改";
            Assert.True(classes.ReWorkClass(sub));
            Assert.Equal(name + "改", classes.GetClassDataID(sub.ClassID).ClassName);

            Assert.True(classes.DeleteClass(sub.ClassID));
            Assert.True(classes.DeleteClass(top.ClassID));
            // A deleted id reads back as an object with ClassID 0, not as null.
            Assert.Equal(0, classes.GetClassDataID(top.ClassID).ClassID);
        }

        [Fact]
        public void AbsentClass_IsNeitherReworkedNorDeleted()
        {
            // DefaultIfEmpty gives 0 when no classes exist, so the absent id is then 1000; with a
            // largest id of 57 it would be 1057.
            int absent = classes.GetClassList().Cast<ClassData>().Select(c => c.ClassID).DefaultIfEmpty().Max() + 1000;
            Assert.False(classes.ReWorkClass(new ClassData { ClassID = absent, ClassName = "无", Example = "" }));
            Assert.False(classes.DeleteClass(absent));
        }
    }
}
