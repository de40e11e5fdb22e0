using Xunit;

public class GameDeviceRuleTests
{
	[Fact]
	public void AFullHdDisplayGivesScaleOneAndTwoPercentMargins()
	{
		using var roo = new Roo();
		var device = roo.Game.GameDevice;
		Assert.Equal(1f, device.Scale);
		Assert.Equal((38, 20), (device.ScreenOffsetX, device.ScreenOffsetY));
		Assert.Equal(0, device.HeightDifference);
		// Set, as play sets it, UseTextureScale keeps the default texture scale at Scale.
		device.UseTextureScale = true;
		Assert.Equal(1f, device.TextureScale);
	}
}
