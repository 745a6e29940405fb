using System;
using System.Linq;
using BrineNix.Material.Tools;
using MaterialClient.Net;
using Xunit;

namespace Tests.MaterialTools
{
    public class ToolsTests
    {
        [Theory]
        [InlineData("not an argument")]
        [InlineData("AAAAAAAAAAAAAAAAAAAAAA==")]
        public void BadStartArgumentThrows(string argument)
        {
            Assert.ThrowsAny<Exception>(() => BrineNix.Material.Tools.DES.TKDecryptStr(argument));
        }

        [Fact]
        public void ViolationTypesListTheirTextsAndValues()
        {
            var texts = EnumDescription.GetFieldTexts(typeof(ViolationType));
            Assert.Equal(new[] { "侵权", "色情", "其他" }, texts.Select(t => t.Text));
            Assert.Equal(new[] { 1, 2, -1 }, texts.Select(t => t.EnumValue));
        }

        [Theory]
        [InlineData("someone@example.com", true)]
        [InlineData("someone.example.com", false)]
        public void IsEmail(string address, bool expected)
        {
            Assert.Equal(expected, MetarnetRegex.IsEmail(address));
        }

        [Fact]
        public void Md5OfKnownText()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Hash.GetMD5Hash("abc"));
        }
    }
}
