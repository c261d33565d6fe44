/*
 * Checks EventPlayer's plan-file round trip and what it sends to the LED controller, read back
 * through the LedController pseudo-terminal linked as COM4. Parallel runs are turned off for the
 * assembly, so only one test at a time creates or deletes that COM4 link.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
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

            // Passes only if each deserialized EventConfig equals the original under its own
            // Equals, in the same order.
            Assert.Equal(plan, EventPlayer.Deserialize(path));
            File.Delete(path);
        }

        [Fact]
        public void EventsPlayerSendsEachEffectToTheController()
        {
            using (var controller = new LedController())
            {
                Assert.True(EventPlayer.EventsPlayer(new EventConfig { Color = 2, FcnNumber = 3 }));
                Assert.True(EventPlayer.EventsPlayer(new EventConfig { Color = 1, FcnNumber = 0 }));

                // Each effect arrives as c followed by the colour and f followed by the effect
                // number, so two calls give 4 + 4 = 8 characters in call order.
                Assert.Equal("c2f3c1f0", controller.Receive(8));
            }
        }

        [Fact]
        public void RandomEventsPlayerSendsAColourAndAnEffect()
        {
            using (var controller = new LedController())
            {
                Assert.True(EventPlayer.RandomEventsPlayer());

                Assert.Matches(new Regex("^c[0-3]f[0-4]$"), controller.Receive(4));
            }
        }

        [Fact]
        public void RepeatedRandomEventsPlayerCallsSendEveryEffectUpToCircle()
        {
            using (var controller = new LedController())
            {
                // Sixty calls at four characters each give 240 characters. Effect 4 must appear at
                // least once among them, and none may be above 4.
                for (int i = 0; i < 60; i++) EventPlayer.RandomEventsPlayer();

                var effects = Regex.Matches(controller.Receive(240), "f([0-9])").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToList();
                Assert.Equal(60, effects.Count);
                Assert.Contains(4, effects);
                Assert.DoesNotContain(effects, e => e > 4);
            }
        }

        [Fact]
        public void WithNoControllerEventsPlayerReturnsFalse()
        {
            // Each earlier test's Dispose deleted the COM4 link, so here EventsPlayer finds no
            // port and has to return false.
            Assert.False(File.Exists("COM4"));

            Assert.False(EventPlayer.EventsPlayer(new EventConfig { Color = 2, FcnNumber = 3 }));
        }
    }
}
