/*
 * Checks through reflection that Resources has exactly 42 static non-public Bitmap properties, and
 * that reading each one returns a non-null image.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using Yatzay.Properties;
using Xunit;

namespace Yatzay.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void EveryDieImageLoads()
        {
            PropertyInfo[] images = typeof(Resources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.PropertyType == typeof(Bitmap)).ToArray();
            Assert.Equal(42, images.Length);
            Assert.All(images, p => Assert.NotNull(p.GetValue(null)));
        }
    }
}
