/*
 * Passes bulletin reads and writes through to a new BulletinAccessor for each call. Nothing is
 * cached or checked here.
 */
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

        /// <summary>
        /// Add, Update and Delete return void, so the caller gets no result to check.
        /// </summary>
        public void Add(BulletinData bulletinData)
        {
            new DAL.Accessor.BulletinAccessor().Add(bulletinData);
        }

        public void Update(BulletinData bulletinData)
        {
            new DAL.Accessor.BulletinAccessor().Update(bulletinData);
        }

        public void Delete(int id)
        {
            new DAL.Accessor.BulletinAccessor().Delete(id);
        }
    }
}
