using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SceneTests : ArenaTest
{
    [Fact]
    public void The_camera_scrolls_at_edges_and_arrows_centres_on_Space_and_switches()
    {
        var cam = Find("Main Camera").transform;
        Input.mousePosition = new Vector3(1279, 360);
        Player.Frame();
        Assert.Equal(new Vector3(5, 60, -164), cam.position);
        Input.mousePosition = new Vector3(640, 360);
        Input.Press(KeyCode.UpArrow, 0.1f);
        Player.Run(0.1f);
        Assert.Equal(new Vector3(5, 60, -139), cam.position);
        Input.Press(KeyCode.Space);
        Player.Frame();
        Assert.Equal(20, cam.position.x, 3);
        Assert.Equal(-163.6f, cam.position.z, 1);

        var label = Find("CameraSwitch").GetComponentInChildren<Text>();
        Assert.Equal("Main Camera", label.text);
        Press("CameraSwitch");
        Assert.Equal("Top Camera", label.text);
        Assert.Equal("Top Camera", Camera.main.name);
        Press("CameraSwitch");
        Assert.Equal("Main Camera", Camera.main.name);
    }

    [Fact]
    public void Restart_resumes_and_reloads_Link_opens_its_address_and_Reset_reloads()
    {
        var annie = Find("Annie");
        Time.timeScale = 0;
        Press("Restart");
        Assert.Equal(1, Time.timeScale);
        Player.Frame();
        Assert.False(annie);
        Assert.NotNull(Find("Annie"));

        var output = new System.IO.StringWriter();
        var stdout = System.Console.Out;
        System.Console.SetOut(output);
        Press("Link");
        System.Console.SetOut(stdout);
        Assert.Equal("OpenURL https://example.com/arena", output.ToString().Trim());

        annie = Find("Annie");
        Get<LevelReset>("Reset").OnPointerClick(new PointerEventData());
        Player.Frame();
        Assert.False(annie);
        Assert.NotNull(Find("Annie"));
    }

    [Fact]
    public void A_left_click_puts_the_target_on_the_surface_under_the_cursor()
    {
        Mouse(new Vector3(30, 0, -100));
        Input.Click(0);
        Player.Frame();
        Near(new Vector3(30, 1.5f, -100), Find("Target").transform.position);
    }

    [Fact]
    public void Corners_particles_and_popups_go_in_time_and_health_bars_keep_their_tilt()
    {
        Player.Run(4.9f);
        Assert.NotNull(Find("blue_corner"));
        var burst = Object.Instantiate(Find("level_up"), new Vector3(0, 0, 0), Quaternion.identity);
        Find("hit").GetComponent<ParticleSystem>().main.loop = true;
        var looping = Object.Instantiate(Find("hit"), new Vector3(0, 0, 0), Quaternion.identity);
        var popup = Object.Instantiate(Find("gold_text"), new Vector3(0, 0, 0), Quaternion.identity);
        var annie = Find("Annie").transform;
        annie.LookAt(new Vector3(100, 0, 0));
        Player.Run(0.5f);
        Assert.Null(Find("blue_corner"));
        Assert.Equal(5, popup.transform.position.y, 1);
        Assert.Equal(Quaternion.Euler(54, 0, 0) * new Vector3(0, 0, 1), annie.FindChild("healthbar").forward);
        Player.Run(0.6f);
        Assert.False(burst);
        Assert.False(popup);
        Assert.True(looping);
    }
}
