namespace GriffinProcesses.Tests
{
    using System;
    using System.Collections.Generic;
    using Xunit;

    public class ProcessInfoTests
    {
        [Fact]
        public void SortPutsTheNewestProcessFirst()
        {
            var start = new DateTime(2026, 1, 1, 12, 0, 0);
            var list = new List<ProcessInfo>
            {
                new ProcessInfo { ProcessId = 1, StartTime = start },
                new ProcessInfo { ProcessId = 3, StartTime = start.AddMinutes(2) },
                new ProcessInfo { ProcessId = 2, StartTime = start.AddMinutes(1) },
            };

            list.Sort();

            Assert.Equal(new uint[] { 3, 2, 1 }, list.ConvertAll(p => p.ProcessId));
        }
    }
}
