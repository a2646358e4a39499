/*
 * Tests a shooting scene built by Scenes.BuildShoot: camera depth setup, timed spinner turns and
 * scene load, the shot sensor, and shot reporting. Each test builds a fresh scene through Load,
 * then drives simulated time or touches.
 */
using UnityEngine;
using Xunit;

public class ShootTests : EngineTest
{
    Scenes.Shoot Load(DepthTextureMode _mode = DepthTextureMode.None, string _touch = "Ball")
    {
        Scenes.Shoot s = Scenes.BuildShoot(_mode, _touch);
        // Stores the root in the inherited scene field, then steps time once before tests begin.
        scene = s.root;
        Time.Step();
        return s;
    }

    [Theory]
    [InlineData(DepthTextureMode.None, DepthTextureMode.Depth)]
    [InlineData(DepthTextureMode.DepthNormals, DepthTextureMode.DepthNormals)]
    public void CameraGetsDepthOnlyWhereNoModeIsSet(DepthTextureMode _before, DepthTextureMode _after)
    {
        // An existing mode is kept; only None becomes Depth.
        Assert.Equal(_after, Load(_before).camera.depthTextureMode);
    }

    [Fact]
    public void SpinnerTurnsEachIntervalAndAsksForTheShootingSceneAfter32Seconds()
    {
        Scenes.Shoot s = Load();
        Scenes.Run(1.2f);
        Assert.Equal(240f, s.spinner.transform.eulerAngles.z);
        Assert.DoesNotContain("TiroTriColor", log.ToString());
        // Total run time reaches 32.2 seconds, past the 32-second load point.
        Scenes.Run(31f);
        Assert.Contains("LoadSceneAsync: TiroTriColor", log.ToString());
    }

    [Fact]
    public void DisablingTheSpinnerCancelsTurnsAndTheSceneLoad()
    {
        Scenes.Shoot s = Load();
        Scenes.Run(10f);
        s.spinner.enabled = false;
        float angle = s.spinner.transform.eulerAngles.z;
        // Forty seconds in total passes the load point, so no load shows it was cancelled.
        Scenes.Run(30f);
        Assert.Equal(angle, s.spinner.transform.eulerAngles.z);
        Assert.DoesNotContain("TiroTriColor", log.ToString());
    }

    [Theory]
    [InlineData("Ball", true)]
    [InlineData("Player", false)]
    public void OnlyTheBallSetsTheShotSensor(string _tag, bool _activated)
    {
        // The flag is static and shared, so each case clears it first.
        SensorDeDisparo.SensorActivado = false;
        Scenes.Touch(Load(_touch: _tag));
        Assert.Equal(_activated, SensorDeDisparo.SensorActivado);
    }

    [Fact]
    public void BallTouchReportsOneFailedShotThenDeactivates()
    {
        Scenes.Shoot s = Load();
        Scenes.Touch(s);
        // A second touch must not add a second shot.
        Scenes.Touch(s);
        Time.Step();
        Assert.Equal(1, s.reset.shotsFinished);
        Assert.False(s.reset.lastIsGoal);
        Assert.Equal(Area.Normal, s.reset.lastArea);
        Assert.False(s.ballTouch.gameObject.activeSelf);
        Assert.False(s.ballTouch.unavez);
    }
}
