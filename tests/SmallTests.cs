/*
 * Covers small standalone behaviours: timed destruction, the FPS readout, sprite-stepping image
 * animation, random names, jumpscare events, collider syncing, UI hover and raycast filtering,
 * physics-shape building and lighting defaults. Most tests open a scene, wait a measured time and
 * check the objects. The shape and settings tests build their objects directly, without a scene.
 */
using System.Collections.Generic;
using System.Linq;
using FunkyCode.Utilities;
using LightingSettings;
using Photon.Chat.UtilityScripts;
using Photon.Pun;
using SpriteExtension;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SmallTests : Game
{
    [Fact]
    public void TimersDestroyOrHideTheirObjects()
    {
        Open("Home");
        Assert.Null(Obj("Placeholder"));
        // The tip appears by 2.8 seconds and is gone by 3.2, so its timer ends inside that window.
        Wait(2.8f);
        Assert.NotNull(Obj("Tip"));
        Wait(0.4f);
        Assert.Null(Obj("Tip"));
        InRoom("Forest");
        PhotonNetwork.Instantiate("Blood", Vector3.zero, Quaternion.identity);
        Object.Instantiate(Scenes.Prefabs["DeadLeft"], Vector3.zero, Quaternion.identity);
        // Blood lasts between 9.8 and 10.2 seconds. The corpse is gone by 60.2 seconds.
        Wait(9.8f);
        Assert.NotNull(Obj("Blood(Clone)"));
        Wait(0.4f);
        Assert.Null(Obj("Blood(Clone)"));
        Wait(50);
        Assert.Null(Obj("DeadLeft(Clone)"));
    }

    [Fact]
    public void FpsCounterShowsTheSmoothedFrameRate()
    {
        Open("Home");
        Wait(1.5f);
        // At the harness frame rate, the smoothed count settles on 29 or 30 within 1.5 seconds.
        Assert.Matches("^(29|30) FPS$", Obj("FPS").GetComponent<Text>().text);
    }

    [Fact]
    public void ImageAnimationStepsItsSpritesAndLoops()
    {
        Open("Home");
        var image = Obj("Logo").GetComponent<Image>();
        var animation = Obj("Logo").GetComponent<ImageAnimation>();
        // Logo1 shows after 5 frames, Logo2 after 11 and Logo1 again after 23, so the animation
        // loops back to its start.
        Wait(5 * Program.Frame);
        Assert.Equal("Logo1", image.sprite.name);
        Wait(6 * Program.Frame);
        Assert.Equal("Logo2", image.sprite.name);
        Wait(12 * Program.Frame);
        Assert.Equal("Logo1", image.sprite.name);
        // With looping off, the animation stops on its last sprite, Logo3. One frame later it
        // destroys its object.
        animation.loop = false;
        animation.destroyOnEnd = true;
        Wait(12 * Program.Frame);
        Assert.Equal("Logo3", image.sprite.name);
        Wait(Program.Frame);
        Assert.Null(Obj("Logo"));
    }

    [Fact]
    public void RandomNameShowsOneOfItsNames()
    {
        Open("Home");
        var random = Find<RandomName>();
        Assert.Contains(random.name.text, random.names);
    }

    [Fact]
    public void JumpscareEventsPlayTheSoundAndHideIt()
    {
        InRoom("Forest");
        var jumpscare = LocalPlayer().jumpscare;
        jumpscare.SetActive(true);
        jumpscare.SendMessage("JumpscareStart");
        Assert.True(jumpscare.GetComponent<Jumpscare>().jumpscareSound.isPlaying);
        jumpscare.SendMessage("JumpscareEnd");
        Assert.False(jumpscare.activeSelf);
    }

    [Fact]
    public void GoldenRayKeepsItsColliderOnTheLine()
    {
        InRoom("Field");
        var ray = Obj("GoldenRay");
        Assert.Equal(new[] { new Vector2(6, -2), new Vector2(6, 2) }, ray.GetComponent<EdgeCollider2D>().points);
        ray.GetComponent<LineRenderer>().SetPosition(1, new Vector3(9, 2, 0));
        Wait(0.1f);
        Assert.Equal(new Vector2(9, 2), ray.GetComponent<EdgeCollider2D>().points[1]);
    }

    [Fact]
    public void UiHelpersAddOneEventSystemHoverAndFilterRaycasts()
    {
        Open("Home");
        Open("Home");
        // Opening Home twice still leaves a single EventSystem.
        Assert.Single(Object.FindObjectsOfType<EventSystem>());
        var title = Find<TextButtonTransition>();
        var text = title.GetComponent<Text>();
        title.OnPointerEnter(new PointerEventData(null));
        Assert.Equal(title.HoverColor, text.color);
        // While the selectable is not interactable, leaving the pointer keeps the hover colour.
        // Only an interactable exit restores the normal colour.
        title.Selectable.interactable = false;
        title.OnPointerExit(new PointerEventData(null));
        Assert.Equal(title.HoverColor, text.color);
        title.Selectable.interactable = true;
        title.OnPointerExit(new PointerEventData(null));
        Assert.Equal(title.NormalColor, text.color);
        var filter = Find<IgnoreUiRaycastWhenInactive>();
        // The filter accepts raycasts only while its object is active.
        Assert.True(filter.IsRaycastLocationValid(Vector2.zero, null));
        filter.gameObject.SetActive(false);
        Assert.False(filter.IsRaycastLocationValid(Vector2.zero, null));
    }

    [Fact]
    public void PhysicsShapesBecomeCounterClockwisePolygonsAndACachedMesh()
    {
        // The square is given clockwise (shoelace sum -2), and the manager returns it reversed
        // into counter-clockwise order.
        var square = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
        var sprite = new Sprite("Crate", new Texture2D(1, 1), square);
        var shape = PhysicsShapeManager.RequesCustomShape(sprite);
        var polygon = shape.Get().Single();
        Assert.Equal(new[] { new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1), new Vector2(0, 0) }, polygon.points);
        var mesh = shape.GetMesh().mesh;
        // The mesh has four vertices and six indices, which form two triangles.
        Assert.Equal(4, mesh.vertices.Length);
        Assert.Equal(6, mesh.triangles.Length);
        // A second request for the same sprite returns the cached shape. A null sprite, or a
        // sprite with no shape points, yields null.
        Assert.Same(shape, PhysicsShapeManager.RequesCustomShape(sprite));
        Assert.Null(PhysicsShapeManager.RequesCustomShape(null));
        Assert.Null(PhysicsShapeManager.RequesCustomShape(new Sprite("Blank", null)));
    }

    [Fact]
    public void LightingSettingsStartWithTheirDefaults()
    {
        // Every layer list starts with "Default", and quality defaults to half HDR, 2048-pixel
        // light textures and bilinear filtering.
        var layers = new Layers();
        Assert.Equal("Default", layers.colliderLayers.names[0]);
        Assert.Equal("Default", layers.lightLayers.names[0]);
        Assert.Equal("Default", layers.dayLayers.names[0]);
        var quality = new LightingSettings.QualitySettings();
        Assert.Equal(HDR.Half, quality.HDR);
        Assert.Equal(LightingSourceTextureSize.px2048, quality.lightTextureSize);
        Assert.Equal(FilterMode.Bilinear, quality.lightFilterMode);
    }
}
