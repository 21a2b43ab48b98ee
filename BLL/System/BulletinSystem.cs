using System.Collections.Generic;
using Common.Entities;

namespace BLL.System
{
    public class BulletinSystem
    {
        public BulletinData GetModel(int id)
        {
            return new DAL.Accessor.BulletinAccessor().GetModel(id);
        }

        public List<BulletinData> GetList()
        {
            return new DAL.Accessor.BulletinAccessor().GetList();
        }

        public void Add(BulletinData bulletinData)
        {
            DAL.Accessor.BulletinAccessor ba = new DAL.Accessor.BulletinAccessor();
            ba.Add(bulletinData);
        }

        public void Update(BulletinData bulletinData)
        {
            DAL.Accessor.BulletinAccessor ba = new DAL.Accessor.BulletinAccessor();
            ba.Update(bulletinData);
        }

        public void Delete(int id)
        {
            DAL.Accessor.BulletinAccessor ba = new DAL.Accessor.BulletinAccessor();
            ba.Delete(id);
        }
    }
}
