/*
 * Holds a generated code string together with its rendered Bitmap, as returned by
 * UCreateValidate.CreateValidateImage; both properties simply read and write private fields.
 */
using System.Drawing;

namespace UserControl
{
    public class UValidate
    {
        private string code;
        private Bitmap validateImage;
        public Bitmap ValidateImage
        {
            set
            {
                validateImage = value;
            }
            get
            {
                return validateImage;
            }
        }
        public string Code
        {
            set
            {
                code = value;
            }
            get
            {
                return code;
            }
        }
    }
}
