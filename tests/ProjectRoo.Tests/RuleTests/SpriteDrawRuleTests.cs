using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ProjectRoo;
using Xunit;

public class SpriteDrawRuleTests
{
	[Fact]
	public void ARotatedFrameSwapsThePivotAxesForItsOrigin()
	{
		var source = new Rectangle(0, 0, 40, 20);
		var pivot = new Vector2(0.1f, 0.3f);
		Assert.Equal(new Vector2(4, 6), new SpriteFrame(null, source, Vector2.Zero, pivot, false).Origin);
		Assert.Equal(new Vector2(28, 2), new SpriteFrame(null, source, Vector2.Zero, pivot, true).Origin);
	}

	const int Side = 32;

	/// <summary>
	/// A frame stored rotated (clockwise) in an 8x4 atlas, every texel its own colour, drawn by
	/// SpriteRender (both overloads) at (20, 20) into a render target; returns each overload's pixels.
	/// </summary>
	static Color[][] Render(Roo roo, Color[] texels, SpriteEffects effects)
	{
		var device = roo.Game.GraphicsDevice;
		using var atlas = new Texture2D(device, 8, 4);
		atlas.SetData(texels);
		var frame = new SpriteFrame(atlas, new Rectangle(0, 0, 8, 4), new Vector2(4, 8), new Vector2(0.25f, 0.75f), true);
		using var target = new RenderTarget2D(device, Side, Side);
		var drawn = new Color[2][];
		for (var overload = 0; overload < 2; overload++)
		{
			device.SetRenderTarget(target);
			device.Clear(Color.Transparent);
			roo.Game.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, SamplerState.PointClamp);
			if (overload == 0)
				roo.Game.SpriteRenderer.Draw(frame, new Vector2(20, 20), spriteEffects: effects);
			else
				roo.Game.SpriteRenderer.Draw(frame, new Rectangle(20, 20, 8, 4), spriteEffects: effects);
			roo.Game.SpriteBatch.End();
			device.SetRenderTarget(null);
			drawn[overload] = new Color[Side * Side];
			target.GetData(drawn[overload]);
		}
		return drawn;
	}

	[Fact]
	public void ARotatedFrameIsDrawnUprightAndFlipsAboutItsPivot()
	{
		using var roo = new Roo();
		var texels = new Color[32];
		for (var i = 0; i < 32; i++)
			texels[i] = new Color(20 + 25 * (i % 8), 20 + 50 * (i / 8), 255);
		// Upright, the frame is 4 wide and 8 tall, texel (7 - v, u) at (u, v), and its pivot
		// (a quarter across, three quarters down) lands on (20, 20): it covers x 19-22, y 14-21.
		// Flipped, it mirrors about that pivot: x -> 39 - x, or y -> 39 - y.
		foreach (var (effects, mirrorX, mirrorY) in new[] {
			(SpriteEffects.None, false, false),
			(SpriteEffects.FlipHorizontally, true, false),
			(SpriteEffects.FlipVertically, false, true) })
		{
			var expected = new Color[Side * Side];
			for (var u = 0; u < 4; u++)
				for (var v = 0; v < 8; v++)
				{
					int x = 19 + u, y = 14 + v;
					expected[(mirrorY ? 39 - y : y) * Side + (mirrorX ? 39 - x : x)] = texels[u * 8 + 7 - v];
				}
			foreach (var drawn in Render(roo, texels, effects))
				Assert.True(expected.AsSpan().SequenceEqual(drawn), $"{effects}: {Array.FindIndex(drawn, c => c != Color.Transparent)} first drawn, {Array.FindIndex(expected, c => c != Color.Transparent)} expected");
		}
	}
}
