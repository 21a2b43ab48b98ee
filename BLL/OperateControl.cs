/*
 * Helpers for web form controls. One fills a drop-down list from every row of a data reader. The
 * other saves an uploaded jpg or bmp file under a name built from the current time and returns
 * that name.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace BLL
{
    public class OperateControl
    {
        public OperateControl()
        {
        }        

        /// <summary>
        /// 下拉菜单的数据绑定
        /// </summary>
        /// <param name="value">绑定时的value参数的名称</param>
        /// <param name="text">绑定时的text参数的名称</param>
        public static void BindDropDownList(DropDownList dropDownList,SqlDataReader reader,string value,string text)
        {
            while (reader.Read())
            {
                dropDownList.Items.Add(new ListItem(reader[text].ToString(), reader[value].ToString()));                   
            }
            // The reader is disposed here, so the caller must not read from it after binding.
            reader.Dispose();
        }

        /// <summary>
        /// 文件上传
        /// </summary>
        /// <param name="file">HtmlInputFile</param>
        /// <param name="saveFile">保存文件的路径</param>
        /// <returns>文件名称</returns>
        public static string UpLoad(HtmlInputFile file,string saveFile)
        {
            
                string lj = file.PostedFile.FileName;  //获取上传文件的路径和文件名称
                // If the file name has no dot, LastIndexOf gives -1, so the whole name,
                // lowercased, becomes the extension.
                string hz = lj.Substring(lj.LastIndexOf(".") + 1).ToLower();  //获取文件的扩展名,并所有字母变小写
                
                string imgName = null;
                // Only these two extensions are saved. For any other extension nothing is written
                // and the method returns just a dot plus the extension, e.g. ".png".
                if (hz == "jpg" || hz == "bmp")  //判断是否是图片格式的文件，是的话就上传
                {
                    DateTime dt = DateTime.Now;                     //获取当前时间
                    // The parts are joined without padding, so month 3, day 5, 14:07:09 adds
                    // 351479 after the year.
                    imgName = dt.Year . ToString () + dt.Month .ToString ()+ dt.Day .ToString ()+ dt.Hour .ToString ()+ dt.Minute .ToString ()+ dt.Second .ToString ();
                    file.PostedFile.SaveAs(saveFile + "/" + imgName + "." + hz);
                }
                return imgName + "." + hz;
            
        }
    }
}
