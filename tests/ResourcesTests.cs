using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Yatzay.Properties;
using Xunit;

namespace Yatzay.Tests
{
    public class ResourcesTests
    {
        [Theory]
        [InlineData(null)]
        [InlineData("fr-FR")]
        public void EveryDieImageLoads(string culture)
        {
            Resources.Culture = culture == null ? null : new CultureInfo(culture);
            try
            {
                PropertyInfo[] images = typeof(Resources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                    .Where(p => p.PropertyType == typeof(Bitmap)).ToArray();
                Assert.Equal(42, images.Length);
                Assert.All(images, p => Assert.NotNull(p.GetValue(null)));
            }
            finally
            {
                Resources.Culture = null;
            }
        }
    }
}
