using System.IO;
using CapstoneEventMusicEditor.UI.EventEditor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CapstoneEventMusicEditor.Tests
{
    public class EventPlayerTests
    {
        [Fact]
        public void SerializeThenDeserializeGivesBackThePlan()
        {
            var plan = new[]
            {
                new EventConfig { Color = 1, FcnNumber = 4 },
                new EventConfig { Color = 3, FcnNumber = 0 },
                new EventConfig { Color = 0, FcnNumber = 2 },
            };
            string path = Path.GetTempFileName();

            EventPlayer.Serialize(plan, path);

            Assert.Equal(plan, EventPlayer.Deserialize(path));
            File.Delete(path);
        }
    }
}
