/*
 * Checks IrCommon's conversions, formatting helpers and validators, plus the ToInt, ToFloat and
 * IsNullOrEmpty extensions, by calling each with fixed input and comparing the results. On bad
 * input the conversions return a default instead of throwing, either the one passed in or their
 * own.
 */
using MelvaVio.Common;
using MelvaVio.PublicClass;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Text conversions and validation, through IrCommon and the extension methods.
    /// </summary>
    public class TextAndValidationTests
    {
        [Fact]
        public void ConversionsTurnTextIntoValues()
        {
            Assert.Equal(42, IrCommon.StringToInt("42"));
            Assert.Equal(1.5f, IrCommon.StringToFloat("1.5"));
            Assert.Equal(2.25, IrCommon.StringToDouble("2.25"));
            Assert.Equal(new byte[] { 0x61, 0xE4, 0xB8, 0xAD }, IrCommon.StringToBytes("a中"));
            Assert.Equal("a中", IrCommon.BytesToString(new byte[] { 0x61, 0xE4, 0xB8, 0xAD }));
            Assert.Equal("壹仟贰佰叁拾肆元整", IrCommon.StringToMoney("1234"));
            Assert.Equal("ff", IrCommon.ConvertBase("255", 10, 16));
            Assert.Equal("007", IrCommon.RepairString("7", 3));
            // With only the text given, it is padded with zeros to 16 characters and cut into four
            // groups of four joined by dashes, so ABC123 gains ten zeros.
            Assert.Equal("ABC1-2300-0000-0000", IrCommon.FormatString("ABC123"));
            Assert.Equal("ab", IrCommon.LeftString("ab-cd", "-"));
            Assert.Equal(7, "7".ToInt());
            Assert.Equal(0.5f, "0.5".ToFloat());
            Assert.True("".IsNullOrEmpty());
            // 100 mil is a tenth of an inch, 2.54 mm, compared to four decimal places.
            Assert.Equal(2.54f, new IrAdvanced().MilToMm(100), 4);
        }

        [Fact]
        public void BadTextGivesTheDefault()
        {
            Assert.Equal(0, IrCommon.StringToInt("x"));
            // 99999999999 is too large for an int, so the given default of -1 comes back.
            Assert.Equal(-1, IrCommon.StringToInt("99999999999", -1));
            Assert.Equal(3f, IrCommon.StringToFloat(null, 3));
            // The trailing letter makes the whole text invalid, and with no default passed the
            // result is -9999.
            Assert.Equal(-9999, IrCommon.StringToDouble("2.5x"));
            Assert.Equal(0, ((string)null).ToInt());
            // Empty text gives null rather than an empty array, while empty bytes give an empty
            // string.
            Assert.Null(IrCommon.StringToBytes(""));
            Assert.Equal("", IrCommon.BytesToString(new byte[0]));
        }

        [Fact]
        public void StringToMoneyReadsWholeFractionalAndBadAmounts()
        {
            // The cases cover a fraction, zeros between digits, hundreds of millions, a negative,
            // zero, a 16-digit amount that overflows, and text that isn't a number, where null
            // counts as not a number.
            Assert.Equal("壹仟贰佰叁拾肆元伍角", IrCommon.StringToMoney("1234.5"));
            Assert.Equal("壹拾元零伍分", IrCommon.StringToMoney("10.05"));
            Assert.Equal("壹亿零壹元整", IrCommon.StringToMoney("100000001"));
            Assert.Equal("壹亿零壹拾万元整", IrCommon.StringToMoney("100100000"));
            Assert.Equal("壹拾贰元整", IrCommon.StringToMoney("-12"));
            Assert.Equal("零元整", IrCommon.StringToMoney("0"));
            Assert.Equal("溢出", IrCommon.StringToMoney("1000000000000000"));
            Assert.Equal("非数字形式！", IrCommon.StringToMoney("abc"));
            Assert.Equal("非数字形式！", IrCommon.StringToMoney(null));
        }

        [Fact]
        public void ConvertBasePadsBinaryToWholeBytes()
        {
            Assert.Equal("00000101", IrCommon.ConvertBase("5", 10, 2));
            // 0x100 is 256, which takes nine binary digits, so it is padded to 16, just as 5
            // becomes 101 padded to eight.
            Assert.Equal("0000000100000000", IrCommon.ConvertBase("100", 16, 2));
            Assert.Equal("11111111", IrCommon.ConvertBase("ff", 16, 2));
            Assert.Equal("0", IrCommon.ConvertBase("zz", 16, 10));
        }

        [Fact]
        public void PaddingAndCuttingKeepLongInput()
        {
            Assert.Equal("700", IrCommon.RepairString("7", 3, true));
            Assert.Equal("**7", IrCommon.RepairString("7", 3, false, '*'));
            Assert.Equal("12345", IrCommon.RepairString("12345", 3));
            // This makes two groups of two joined by a colon, 12:34, and the trailing 56 is
            // dropped.
            Assert.Equal("12:34", IrCommon.FormatString("123456", ":", 2, 2));
            Assert.Equal("", IrCommon.FormatString(""));
            Assert.Equal("abc", IrCommon.LeftString("abc", "-"));
            // An empty separator gives an empty string, while a separator that isn't found gives
            // back the whole text.
            Assert.Equal("", IrCommon.LeftString("abc", ""));
        }

        [Fact]
        public void CheckIntegerRangeWrapsAtBothEnds()
        {
            // With both flags left at their defaults the range runs from min up to but not
            // including max. A value outside it jumps to the opposite end rather than wrapping by
            // remainder, so -1 becomes 9 and 10 becomes 0.
            Assert.Equal(5, IrCommon.CheckIntegerRange(5, 0, 10));
            Assert.Equal(0, IrCommon.CheckIntegerRange(0, 0, 10));
            Assert.Equal(9, IrCommon.CheckIntegerRange(-1, 0, 10));
            Assert.Equal(0, IrCommon.CheckIntegerRange(10, 0, 10));
            // Both flags true take max into the range, so 10 stays, 11 goes to min, and -5 goes to
            // max, 10, not to -5 mod 11.
            Assert.Equal(10, IrCommon.CheckIntegerRange(10, 0, 10, true, true));
            Assert.Equal(0, IrCommon.CheckIntegerRange(11, 0, 10, true, true));
            Assert.Equal(10, IrCommon.CheckIntegerRange(-5, 0, 10, true, true));
            // The first flag false leaves min out, so 0 goes to the top, 9, and 10 goes to the
            // lowest allowed value, 1.
            Assert.Equal(9, IrCommon.CheckIntegerRange(0, 0, 10, false));
            Assert.Equal(1, IrCommon.CheckIntegerRange(10, 0, 10, false));
        }

        [Fact]
        public void TextBoxToIntTrimsItsText()
        {
            using (var textBox = new System.Windows.Forms.TextBox())
            {
                textBox.Text = "  42 ";
                Assert.Equal(42, textBox.ToInt());
                textBox.Text = "4 2";
                // Inner spaces aren't trimmed, so 4 2 fails to parse and gives 0.
                Assert.Equal(0, textBox.ToInt());
            }
        }

        [Fact]
        public void ValidatorsAcceptTheirForms()
        {
            Assert.True(IrCommon.IsInt("-12"));
            Assert.True(IrCommon.IsDouble("3.25"));
            Assert.True(IrCommon.IsDigit("7"));
            Assert.True(IrCommon.IsEmail("name.last@mail.example.com"));
            // IsDate checks the calendar, so 29 February passes here in 2024 and fails below in
            // 2023.
            Assert.True(IrCommon.IsDate("2024-02-29"));
            Assert.True(IrCommon.IsAnsiSqlDate("2024-02-29 23:59:59"));
            Assert.True(IrCommon.IsTxtFileName("report 1.TXT"));
        }

        [Fact]
        public void ValidatorsRejectOtherForms()
        {
            foreach (string empty in new[] { null, "" })
            {
                Assert.False(IrCommon.IsInt(empty));
                Assert.False(IrCommon.IsDouble(empty));
                Assert.False(IrCommon.IsEmail(empty));
                Assert.False(IrCommon.IsDate(empty));
                Assert.False(IrCommon.IsAnsiSqlDate(empty));
                Assert.False(IrCommon.IsTxtFileName(empty));
            }
            Assert.False(IrCommon.IsInt("1.5"));
            Assert.False(IrCommon.IsInt("12a"));
            Assert.False(IrCommon.IsDouble("1."));
            Assert.False(IrCommon.IsDigit("1.2.3"));
            Assert.False(IrCommon.IsEmail("name@host"));
            Assert.False(IrCommon.IsEmail("a b@mail.com"));
            Assert.False(IrCommon.IsDate("2023-02-29"));
            Assert.False(IrCommon.IsAnsiSqlDate("2024-02-29"));
            Assert.False(IrCommon.IsAnsiSqlDate("2024-2-29 23:59:59"));
            // Only a plain file name ending in .txt passes, in either letter case. Another
            // extension after it, or a folder part, makes it fail.
            Assert.False(IrCommon.IsTxtFileName("notes.txt.bak"));
            Assert.False(IrCommon.IsTxtFileName("dir/notes.txt"));
        }
    }
}
