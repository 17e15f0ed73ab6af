/*
 * Runs a FadeOutScript on an Image with fixed engine steps and checks the alpha midway and that
 * the object is destroyed once the time is over.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Tests share the engine stand-in's global state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineLoopTests
{
    public EngineLoopTests() { Engine.Reset(); }

    [Fact]
    public void FadeOutScriptFadesItsImageInFixedStepsThenDestroysItsObject()
    {
        var go = new GameObject("Fader");
        var image = go.AddComponent<Image>();
        image.color = Color.white;
        var fade = go.AddComponent<FadeOutScript>();
        fade.imageComponent = image;
        fade.time = 1f;
        fade.destroyAfter = true;
        fade.StartFadeOut();

        // 25 steps of 0.02 s are 0.5 s of the 1 s fade, so alpha is near 0.5. The 30 further steps
        // bring the total to 1.1 s, past the end.
        for (int i = 0; i < 25; i++) Engine.Step(0.02f);
        Assert.InRange(image.color.a, 0.45f, 0.55f);
        Assert.True(go != null);

        for (int i = 0; i < 30; i++) Engine.Step(0.02f);
        Assert.True(go == null);
    }
}
