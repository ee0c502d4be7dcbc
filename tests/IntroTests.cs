/*
 * Drives the intro scene through scripted commands, checking the labels, camera and boat at each
 * timed stage of its timeline and that skipping jumps straight to the game scene.
 */
using UnityEngine;
using Xunit;

public class IntroTests
{
    [Fact]
    public void TimelinePlaysThroughAndLoadsTheGame()
    {
        using (Session s = new Session())
        {
            string shown = s.Run("intro", "wait 3", "show", "show Boat", "wait 9.2", "show", "show Main Camera", "show Boat", "wait 8", "show", "wait 4", "show", "wait 2", "show");
            // Only bare shows print a scene header, so parts 1 to 5 follow the five bare shows at
            // 3, 12.2, 20.2, 24.2 and 26.2 seconds, and named shows land in the part before them.
            string[] parts = shown.Split("scene ");
            Assert.Contains("Canvas/label1", parts[1]);
            Assert.Contains("Canvas/label2", parts[2]);
            Assert.Contains("Main Camera: active position (-29.", parts[2]);
            Assert.DoesNotContain("label", parts[3]);
            Assert.Contains("Canvas/label3", parts[4]);
            Assert.StartsWith("game", parts[5]);
            Assert.Contains("Boat: active position (-0.55, ", parts[1]);
            Assert.Contains("Boat: active position (-20.", parts[2]);
            Assert.True(RenderSettings.fog);
        }
    }

    [Fact]
    public void SkipLoadsTheGameAtOnce()
    {
        using (Session s = new Session())
            Assert.Contains("scene game", s.Run("intro", "wait 1", "tap Canvas/btnSkip", "show"));
    }
}
