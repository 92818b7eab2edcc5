/*
 * Checks Param, a named value, as the property grid edits it: ParamType names the value's type,
 * and setting it to a known name swaps in that type's default. The Value property's converter
 * parses text as the type the value already holds, and leaves the Param as it was when the text
 * does not parse.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Xunit;

namespace NetPPLScriptHost.Tests
{
    public class ParamTests
    {
        /// <summary>
        /// The property grid's context: the value converter reads the edited Param from Instance.
        /// </summary>
        private class GridContext : ITypeDescriptorContext
        {
            public GridContext(Param param)
            {
                Instance = param;
            }

            public object Instance { get; }
            public IContainer Container => null;
            public PropertyDescriptor PropertyDescriptor => null;
            public bool OnComponentChanging() => true;
            public void OnComponentChanged() { }
            public object GetService(Type serviceType) => null;
        }

        /// <summary>
        /// Takes the converter from the Value property descriptor, as the property grid does, and
        /// passes a context whose Instance is the Param so the converter can see the value's
        /// current type.
        /// </summary>
        private static object ConvertFrom(Param param, string text)
        {
            TypeConverter converter = TypeDescriptor.GetProperties(param)["Value"].Converter;
            return converter.ConvertFrom(new GridContext(param), CultureInfo.InvariantCulture, text);
        }

        [Fact]
        public void ParamTypeNamesRegisteredTypesAndFullNameOtherwise()
        {
            // An int is shown by the short name Integer, while a bool falls back to its full type
            // name.
            Assert.Equal("Integer", new Param("Seats", 9).ParamType);
            Assert.Equal("System.Boolean", new Param("Turbo", true).ParamType);
        }

        [Fact]
        public void SettingParamTypeReplacesTheValueWithThatTypesDefault()
        {
            Param param = new Param("Seats", 9);

            param.ParamType = "String";
            Assert.Equal("", param.Value);
            // A Point's default prints as "0; 0", the same text format PointTextConvertsBothWays
            // checks.
            param.ParamType = "Point";
            Assert.Equal("0; 0", param.Value.ToString());
        }

        [Fact]
        public void SettingAnUnknownParamTypeKeepsTheValue()
        {
            Param param = new Param("Seats", 9);

            // Because a bool's ParamType reads "System.Boolean", the short name "Boolean" is not
            // one Param knows, so the int 9 stays.
            param.ParamType = "Boolean";

            Assert.Equal(9, param.Value);
        }

        [Fact]
        public void ConverterParsesTextAsTheCurrentValuesType()
        {
            // The same text "42" becomes the int 42 for an int value and stays the string "42" for
            // a string value.
            Assert.Equal(42, ConvertFrom(new Param("Seats", 9), "42"));
            Assert.Equal("42", ConvertFrom(new Param("TableName", "Table 1"), "42"));
        }

        [Fact]
        public void ConverterRefusesTextThatDoesNotParse()
        {
            Param param = new Param("MinStake", 0.5);

            Assert.Throws<FormatException>(() => ConvertFrom(param, "cheap"));

            // The failed parse changed neither the type nor the value.
            Assert.Equal("Double", param.ParamType);
            Assert.Equal(0.5, param.Value);
        }

        [Fact]
        public void PointTextConvertsBothWays()
        {
            Param param = new Param("Position", new ComPoint(3, 4));
            TypeConverter converter = TypeDescriptor.GetProperties(param)["Value"].Converter;

            string text = (string)converter.ConvertTo(param.Value, typeof(string));
            ComPoint point = (ComPoint)ConvertFrom(param, text);

            Assert.Equal("3; 4", text);
            Assert.Equal(3, point.X);
            Assert.Equal(4, point.Y);
            // Text with only one coordinate does not throw here; it gives the point 0; 0.
            Assert.Equal("0; 0", ConvertFrom(param, "3").ToString());
        }
    }
}
