/*
 * Builds a captcha: a random code is drawn from a fixed symbol set with a cryptographic generator,
 * then drawn in white bold text on a green bitmap with four random horizontal lines over it.
 * CreateValidateImage calls CreateStringCode, which calls NextIndex once per character, and the
 * code and image are returned together in a UValidate.
 */
using System;
using System.Text;
using System.Drawing;
using System.Security.Cryptography;

namespace UserControl
{
    public class UCreateValidate
    {
        /// <summary>
        /// 创建验证码
        /// </summary>
        /// <param name="stringCount">生成字符串长度</param>
        /// <returns>UValidate</returns>
        public static UValidate CreateValidateImage(int stringCount)
        {
            string code = CreateStringCode(stringCount);
            // Each character gets 14 pixels, so 4 characters give a 56x25 image; a count of zero
            // gives width 0, which Bitmap rejects.
            int imageWidth = code.Length * 14;                                                     //计算验证码图片的宽度
            Bitmap image = new Bitmap(imageWidth, 25);                                           //定义验证码图片的长度和宽度
            Graphics g = Graphics.FromImage(image);
            Font font = new Font("Arial", 12, (FontStyle.Bold));                       //验证码要显示的字体
            Brush brush = new SolidBrush(Color.White);                                 //验证码字体的颜色
            g.Clear(Color.DarkSeaGreen);                                                       //把画布背景颜色设置为DarkSeaGreen
            g.DrawString(code, font, brush, new PointF(3, 3));                                   //画验证字的图
            Pen pen = new Pen(Color.YellowGreen, 0);                                               //生成线条的颜色，和宽度   
            Random random = new Random(unchecked((int)DateTime.Now.Ticks));             //生成4条线条
            for (int i = 0; i < 4; i++)
            {
                // Next(25) yields a row from 0 to 24, and each line spans the full image width.
                int lineY = random.Next(image.Height);
                g.DrawLine(pen, 0, lineY, image.Width, lineY);
            }
            // Only the Graphics is released here; the bitmap itself goes to the caller inside
            // UValidate.
            g.Dispose();
            UValidate validate = new UValidate();
            validate.Code = code;
            validate.ValidateImage = image;
            return validate;
        }
        /// <summary>
        /// 生成指定位数的字符
        /// </summary>
        /// <param name="stringCount">随机生成数的个数</param>
        /// <returns>str</returns>
        private static string CreateStringCode(int stringCount)
        {
            string str = "";
            string val = "0,1,2,3,4,5,6,7,8,9,A,B,C,D,E,F,G,H,J,K,L,M,N,O,P,Q,R,S,T,U,V,W,X,Y,Z";
            // Splitting yields 35 one-character symbols: ten digits plus the letters A to Z
            // without I.
            string[] arr = val.Split(',');
            int num = -1;
            using (RandomNumberGenerator rd = RandomNumberGenerator.Create())
            {
                for (int i = 0; i < stringCount; i++)
                {
                    int ran = NextIndex(rd, arr.Length);
                    if (num == ran)
                    {
                        CreateStringCode(stringCount);
                    }
                    num = ran;
                    str += arr[ran];
                }
            }
            return str;
        }
        /// <summary>
        /// 生成0到max之间的随机数
        /// </summary>
        private static int NextIndex(RandomNumberGenerator rng, int max)
        {
            byte[] buffer = new byte[4];
            // Rejection sampling keeps every index equally likely: for max 35, uint.MaxValue % 35
            // is 10, so limit is 4294967285, a multiple of 35, and the top 10 values are drawn
            // again. max must be positive.
            uint limit = uint.MaxValue - (uint.MaxValue % (uint)max);
            uint value;
            do
            {
                rng.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            return (int)(value % (uint)max);
        }
    }
}
