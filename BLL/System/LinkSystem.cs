using System.Collections.Generic;
using Common.Entities;

namespace BLL.System
{
    public class LinkSystem
    {
        public void Add(LinkData linkData)
        {
            DAL.Accessor.LinkAccessor la = new DAL.Accessor.LinkAccessor();
            la.Add(linkData);
        }

        public List<LinkData> GetList()
        {
            return new DAL.Accessor.LinkAccessor().GetList();
        }

        public void Delete(int id)
        {
            DAL.Accessor.LinkAccessor la = new DAL.Accessor.LinkAccessor();
            la.Delete(id);
        }
    }
}
