/*
 * Creates a five-character check code image and checks that the code uses only digits and
 * upper-case letters other than I, on a 70 by 25 bitmap.
 */
using UserControl;
using Xunit;

namespace BackEnd.Tests
{
    public class ValidateTests
    {
        [Fact]
        public void CreateValidateImage_GivesCodeOfSetAndSizedBitmap()
        {
            UValidate validate = UCreateValidate.CreateValidateImage(5);
            Assert.Matches("^[0-9A-HJ-Z]{5}$", validate.Code);
            Assert.Equal(70, validate.ValidateImage.Width);
            Assert.Equal(25, validate.ValidateImage.Height);
        }
    }
}
