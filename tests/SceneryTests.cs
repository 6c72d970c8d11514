/*
 * Drives scenery components and the bone spring through the host's frame loop, then checks
 * positions, colours, rotations, texture offsets and shader names after set spans of time. Each
 * test builds its objects with Make, often with a setup callback for the components or values a
 * scene would give them. It then advances time with EngineLoop.Frame or EngineLoop.Run before
 * reading the results. Rotators are counted in physics steps and the rest in frames or seconds, so
 * each expected value is a rate multiplied by a count of steps.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Yuremono;

// The moving scenery and the swaying bones.
public class SceneryTests : Host
{
    [Fact]
    public void CloudsSwayAndScrollThroughTheTween()
    {
        // The cloud starts at (100, 50); the loop records the lowest and highest x it reaches,
        // while y must not move at all.
        var cloud = (RectTransform)Make<CloudAnimation>(null, null, c => ((RectTransform)c.transform).anchoredPosition = new Vector2(100, 50)).transform;
        var scroll = (RectTransform)Make<BackgroundScrollCloud>().transform;
        float min = 100, max = 100;
        for (int i = 1; i <= 210; i++) // two swings out and back, then the rest
        {
            EngineLoop.Frame();
            min = Mathf.Min(min, cloud.anchoredPosition.x);
            max = Mathf.Max(max, cloud.anchoredPosition.x);
            if (i == 180) Assert.InRange(scroll.anchoredPosition.x, 550f, 590f); // half of its 1136 in 6 s
        }
        // The sway reaches just under 110, a ten-unit swing to the right, and never goes left of
        // its start.
        Assert.InRange(max, 109.9f, 110f);
        Assert.Equal(100f, min);
        // After the 210 frames the cloud is exactly back at its start, so both swings have ended;
        // the run below shows it then moves right again.
        Assert.Equal(100f, cloud.anchoredPosition.x);
        Assert.Equal(50f, cloud.anchoredPosition.y);
        EngineLoop.Run(1f);
        Assert.True(cloud.anchoredPosition.x > 100f);
        // With 1.7 s more, the scroll reads between 0 and 60, back at the low end of its range
        // rather than past its end.
        EngineLoop.Run(1.7f);
        Assert.InRange(scroll.anchoredPosition.x, 0f, 60f);
    }

    [Fact]
    public void SpriteFaderFadesItsImages()
    {
        // The fader gets its own Image; the child below also has an Image and is made inactive, to
        // check that fading reaches inactive children too.
        var fader = Make<SpriteFader>(null, null, f => f.gameObject.AddComponent<Image>());
        var child = new GameObject("Child", typeof(RectTransform), typeof(Image));
        child.transform.SetParent(fader.transform, false);
        child.SetActive(false);
        Image own = fader.GetComponent<Image>(), inner = child.GetComponent<Image>();
        // Fades alpha from 1 to 0 over 1 s with the last argument true; the second call passes
        // false and leaves the child at 0 while only the fader's own image rises to 1.
        fader.FadeIn(1f, 0f, 1f, true);
        EngineLoop.Run(0.5f);
        // Half way through the fade, alpha is near 0.5 and the child holds exactly the same value.
        Assert.InRange(own.color.a, 0.45f, 0.55f);
        Assert.Equal(own.color.a, inner.color.a);
        EngineLoop.Run(0.6f);
        Assert.Equal(0f, inner.color.a);
        fader.FadeIn(0f, 1f, 1f, false);
        EngineLoop.Run(1.1f);
        Assert.Equal(1f, own.color.a);
        Assert.Equal(0f, inner.color.a);
    }

    [Fact]
    public void RotatorsTurnEachPhysicsStepAndTheThunderCloudFlips()
    {
        // rotateSpeed turns by that many degrees each physics step, so 50 steps give 2 * 50 = 100
        // about z and 3 * 50 = 150 about y.
        var rotate = Make<RotateAnimation>(null, null, r => r.rotateSpeed = new Vector3(0, 0, 2));
        var treasure = Make<TreasureRotateAnimation>(null, null, r => r.rotateSpeed = new Vector3(0, 3, 0));
        EngineLoop.Run(1.01f); // 50 physics steps
        // Unity's Quaternion == allows a small tolerance, so summed float steps still compare
        // equal to the exact Euler rotation.
        Assert.True(rotate.transform.rotation == Quaternion.Euler(0, 0, 100));
        Assert.True(treasure.transform.rotation == Quaternion.Euler(0, 150, 0));

        var volcano = Make<VolcanoCloudThunder>();
        var cloud = volcano.volcanoCloudThunder.transform;
        // The four events arrive out of order: 2 flips the cloud about z, 3 flips it about y, and
        // 1 and 4 both reset it to no rotation.
        foreach (var (message, euler) in new[] { ("2", new Vector3(0, 0, 180)), ("1", Vector3.zero), ("3", new Vector3(0, 180, 0)), ("4", Vector3.zero) })
        {
            volcano.SendMessage("VolcanoCloudThunderRote" + message); // the animation's events
            Assert.True(cloud.rotation == Quaternion.Euler(euler));
        }
    }

    [Fact]
    public void TextureScrollsCameraFollowsAndBackgroundFollowsTheMap()
    {
        // The UV scroller needs a MeshRenderer whose material offset it moves; after 1 s the x
        // offset is 0.02 to four places.
        var uv = Make<Bg_UVScroll>(null, null, b => b.gameObject.AddComponent<MeshRenderer>());
        // The camera turns to face the object named camera_target; moving that object from (0, 0,
        // 10) to (10, 0, 0) swings the camera's forward from +z to +x within one frame.
        var target = new GameObject("camera_target");
        target.transform.position = new Vector3(0, 0, 10);
        var camera = Make<target_camera>();
        EngineLoop.Run(1f);
        Assert.Equal(0.02f, uv.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x, 4);
        Assert.True(camera.transform.forward == Vector3.forward);
        target.transform.position = new Vector3(10, 0, 0);
        EngineLoop.Frame();
        Assert.True(camera.transform.forward == Vector3.right);

        var world = Make<WorldScroll>();
        // Only the y of the map's scroll value is passed on, as the background's vertical
        // position.
        world.OnScrollValueChanged(new Vector2(0.3f, 0.7f));
        Assert.Equal(0.7f, Get<ScrollRect>(world, "bg").verticalNormalizedPosition);
    }

    [Theory]
    [InlineData("SH-01E", "Mobile/Unlit (Supports Lightmap)")]
    [InlineData("Stand-in Device", "Toon/Lit Outline")]
    public void ListedDevicesGetTheUnlitShader(string model, string shader)
    {
        // The device model is set before the renderers are made, so their first frame already sees
        // it; any model not on the list keeps the outline shader.
        SystemInfo.deviceModel = model;
        var mesh = Make<ShaderSwitchMeshRenderer>(null, null, s => s.gameObject.AddComponent<MeshRenderer>());
        var skin = Make<ShaderSwitchSkinnedMeshRenderer>(null, null, s => s.gameObject.AddComponent<SkinnedMeshRenderer>());
        EngineLoop.Frame();
        Assert.Equal(shader, mesh.GetComponent<Renderer>().material.shader.name);
        Assert.Equal(shader, skin.GetComponent<Renderer>().material.shader.name);
    }

    [Fact]
    public void ABoneBendsUnderItsSpringForceAndKeepsItsLength()
    {
        YureBone bone = null;
        // The bone is made inside the manager's setup callback so that it is a child of the
        // manager; its own child sits 1 unit along -x, giving a level bone of length 1.
        Make<YureManager>("Hair", null, m => bone = Make<YureBone>("Bone", m.transform, b => b.child.localPosition = new Vector3(-1, 0, 0)));
        EngineLoop.Run(1f);
        var tip = bone.child.position;
        Assert.InRange(tip.y, -0.02f, -0.005f); // bent down, towards the balance of the force against the stiffness
        // Bending moves the tip down but keeps it 1 unit from the bone, to four places.
        Assert.Equal(1f, Vector3.Distance(bone.transform.position, tip), 4);
    }
}
