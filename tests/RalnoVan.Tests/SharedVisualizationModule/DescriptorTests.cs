/*
 * Checks that the scalar and time descriptors report their range as maximum minus minimum: 90 -
 * (-10) = 100, and 12:00:30 - 12:00:00 = 30 s.
 */
using System;
using SharedVisualizationModule.ViewModel;
using Xunit;

namespace RalnoVan.Tests.SharedVisualizationModule
{
    public class DescriptorTests
    {
        [Fact]
        public void AnAxisRangeIsItsMaximumLessItsMinimum()
        {
            var scalar = new ScalarDescriptor { ItsMaxValue = 90, ItsMinValue = -10 };
            var time = new TimeDescriptor { ItsMaxValue = new DateTime(2026, 1, 1, 12, 0, 30), ItsMinValue = new DateTime(2026, 1, 1, 12, 0, 0) };

            Assert.Equal(100, scalar.ItsRange);
            Assert.Equal(TimeSpan.FromSeconds(30), time.ItsRange);
        }
    }
}
