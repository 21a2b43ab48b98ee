/*
 * Passes category operations to a new ClassAccessor for each call. Results come back untouched: an
 * int from AddClass, ArrayList or List results from the lookups, and bools from delete and rework.
 */
using System.Collections;
using Common.Entities;
using System.Collections.Generic;

namespace BLL.System
{
    public class ClassSystem
    {
        /// <summary>
        /// The accessor's int is returned as is; its meaning is set by ClassAccessor.
        /// </summary>
        public int AddClass(ClassData classData)
        {
            return new DAL.Accessor.ClassAccessor().AddClass(classData);
        }

        /// <summary>
        /// ArrayList is untyped, so callers must cast each element they read.
        /// </summary>
        public ArrayList GetClassList()
        {          
            return new DAL.Accessor.ClassAccessor().GetClassList();
        }

        public ArrayList GetClassData(int parentID)
        {
           return new DAL.Accessor.ClassAccessor().GetClassData(parentID);
        }

        public ClassData GetParent(int parentID)
        {
            return new DAL.Accessor.ClassAccessor().GetParent(parentID);
        }

        public ClassData GetClassDataID(int classID)
        {
            return new DAL.Accessor.ClassAccessor().GetClassDataID(classID);
        }

        /// <summary>
        /// DeleteClass and ReWorkClass pass on the accessor's bool unchanged.
        /// </summary>
        public bool DeleteClass (int classID)
        {
           return new DAL.Accessor.ClassAccessor().DeleteClass(classID);
        }

        public bool ReWorkClass (ClassData classData)
        {
            return new DAL.Accessor.ClassAccessor().ReWorkClass(classData);
        }

        public List<ClassData> GetClassOneTitle()
        {
            return new DAL.Accessor.ClassAccessor().GetClassOneTitle();
        }
    }
}
