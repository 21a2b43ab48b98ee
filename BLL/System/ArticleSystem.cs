/*
 * Forwards each article request to a new ArticleAccessor created for that call, and returns the
 * result unchanged. No state is kept between calls and nothing is checked here. The list methods
 * come in pairs: one overload takes a single count, and the other takes a page index and page
 * size. Three count methods give totals for all articles, image news and head news.
 */
using Common.Entities;
using System.Collections.Generic;

namespace BLL.System
{
    public class ArticleSystem
    {
        /// <summary>
        /// The num argument goes straight through, and the accessor decides which rows come back
        /// and how many.
        /// </summary>
        public List<ArticleData> GetList (int num)
        {
            return new DAL.Accessor.ArticleAccessor().GetList(num);
        }

        /// <summary>
        /// The paging overload passes the page index and size on unchanged, with no range check
        /// here.
        /// </summary>
        public List <ArticleData> GetList(int pageIndex,int pageSize)
        {
            return new DAL.Accessor.ArticleAccessor().GetList(pageIndex, pageSize);       
        }

        public List <ArticleData> GetAll (int pageIndex,int pageSize)
        {
            return new DAL.Accessor.ArticleAccessor().GetAll(pageIndex, pageSize);
        }

        public ArticleData GetModel(int articleId)
        {
           return  new DAL.Accessor.ArticleAccessor().GetModel(articleId);
        }

        /// <summary>
        /// Add, Update and Delete return nothing, so the caller has no result to check.
        /// </summary>
        public void Add(ArticleData articleData)
        {
            new DAL.Accessor.ArticleAccessor().Add(articleData);
        }

        public void Update(ArticleData articleData)
        {
            new DAL.Accessor.ArticleAccessor().Update(articleData);
        }

        public void Delete(int id)
        {
            new DAL.Accessor.ArticleAccessor().Delete(id);
        }

        /// <summary>
        /// Image news uses the same split as GetList: one overload takes a count, the other takes a
        /// page.
        /// </summary>
        public List <ArticleData> GetImgNews (int num)
        {
           return new DAL.Accessor.ArticleAccessor().GetImgNews(num);
        }

        public List <ArticleData> GetImgNews(int pageIndex,int pageSize)
        {
            return new DAL.Accessor.ArticleAccessor().GetImgNews(pageIndex, pageSize);
        }

        public int GetCount()
        {
            return new DAL.Accessor.ArticleAccessor().GetCount();
        }

        public int GetImgNewsCount()
        {
            return new DAL.Accessor.ArticleAccessor().GetImgNewsCount();
        }

        public int GetHeadNewsCount ()
        {
            return new DAL.Accessor.ArticleAccessor().GetHeadNewsCount();
        }

        public List<ArticleData> GetNewList(int newClassID)
        {
            return new DAL.Accessor.ArticleAccessor().GetNewList(newClassID);
        }

    }
}
