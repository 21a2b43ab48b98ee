/*
 * Drives the Default.aspx upload form over HTTP: it fetches the page, copies each hidden field so
 * the post counts as a postback, adds the button and the file, and reads the saved name from the
 * UploadName span. The test then checks the bytes on disk and that a text file adds nothing to the
 * folder.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace BackEnd.Tests
{
    // Posts a file to the example site (started by start.sh) as a browser does
    public class UploadTests
    {
        const string Page = "http://127.0.0.1:8080/Default.aspx";
        /// <summary>
        /// Goes five levels up from the test output folder, then into example/upload.
        /// </summary>
        static readonly string UploadFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../example/upload");

        static string Upload(string fileName, byte[] content)
        {
            using (HttpClient http = new HttpClient())
            {
                string page = http.GetStringAsync(Page).Result;
                MultipartFormDataContent form = new MultipartFormDataContent();
                foreach (Match hidden in Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                    form.Add(new StringContent(WebUtility.HtmlDecode(hidden.Groups[2].Value)), hidden.Groups[1].Value);
                // Posting the button's name with a value is what makes the page handle this as an
                // UploadButton click.
                form.Add(new StringContent("上传"), "UploadButton");
                form.Add(new ByteArrayContent(content), "ImgFile", fileName);
                string answer = http.PostAsync(Page, form).Result.Content.ReadAsStringAsync().Result;
                // Gives an empty string when the answer has no UploadName span.
                return Regex.Match(answer, "<span id=\"UploadName\">([^<]*)</span>").Groups[1].Value;
            }
        }

        [Fact]
        public void Jpg_IsSavedUnderTimeStampedName_TxtIsNotSaved()
        {
            byte[] image = Encoding.ASCII.GetBytes("JPEG " + Guid.NewGuid());
            string name = Upload("photo.JPG", image);
            // The saved name is the current year, then digits, then a lower-case .jpg, even though
            // the upload was named .JPG.
            Assert.Matches("^" + DateTime.Now.Year + "[0-9]+\\.jpg$", name);
            Assert.Equal(image, File.ReadAllBytes(Path.Combine(UploadFolder, name)));

            int files = Directory.GetFiles(UploadFolder).Length;
            // For a .txt file the span shows only the extension and no file is written, so the
            // folder's file count stays the same.
            Assert.Equal(".txt", Upload("note.txt", Encoding.ASCII.GetBytes("text")));
            Assert.Equal(files, Directory.GetFiles(UploadFolder).Length);
        }
    }
}
