/*
 * Passes link add, list and delete calls through to a new LinkAccessor created for each call, with
 * no checks or state.
 */
using System.Collections.Generic;
using Common.Entities;

namespace BLL.System
{
    public class LinkSystem
    {
        public void Add(LinkData linkData)
        {
            new DAL.Accessor.LinkAccessor().Add(linkData);
        }

        public List<LinkData> GetList()
        {
            return new DAL.Accessor.LinkAccessor().GetList();
        }

        public void Delete(int id)
        {
            new DAL.Accessor.LinkAccessor().Delete(id);
        }
    }
}
