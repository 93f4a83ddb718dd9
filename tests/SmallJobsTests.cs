/*
 * Tests three small pieces: ring gauge lookup and areas, the app request payload, and the render
 * settings controller.
 */
using UnityEngine;
using Xunit;

public class SmallJobsTests : WorldTest
{
	[Fact]
	public void RingGaugesGiveTheGaugeAndTheAreaOfARingSize()
	{
		RingGauges aGauges = ST_Singleton<RingGauges>.GetInstance();
		// Only id 1 is looked up successfully here; ids 0 and 99 return null.
		RingGauge aGauge = aGauges.GetParameter(1);
		Assert.Equal(1.5f, aGauge.OneWaySeconds);
		Assert.Null(aGauges.GetParameter(0));
		Assert.Null(aGauges.GetParameter(99));
		// The edges of each area are checked: 0.45 is a miss and 0.46 is perfect, 1.0 is still
		// bad, and 1.01 falls outside as a miss.
		Assert.Equal(RingGaugeArea.MISS, aGauge.GetArea(0.45f).Type);
		Assert.Equal(RingGaugeArea.PERFECT, aGauge.GetArea(0.46f).Type);
		Assert.Equal(RingGaugeArea.PERFECT, aGauge.GetArea(0.5025f).Type);
		Assert.Equal(RingGaugeArea.GOOD, aGauge.GetArea(0.6f).Type);
		Assert.Equal(RingGaugeArea.BAD, aGauge.GetArea(1.0f).Type);
		Assert.Equal(RingGaugeArea.MISS, aGauge.GetArea(1.01f).Type);
		// For gauge 2, the position 0.5 maps to no area at all and returns null.
		Assert.Null(aGauges.GetParameter(2).GetArea(0.5f));
	}

	[Fact]
	public void AnAppRequestCarriesItsKindThereAndBack()
	{
		FacebookAPIs.SendRequest aSend = Request.MakeSendRequest(RequestKind.INVITE, new[] { "friend" });
		Assert.Equal("Join me on the cliff!", aSend.Message);
		Assert.Equal("An invitation", aSend.Title);
		Assert.Equal("{\"Kind\":\"INVITE\"}", aSend.Data);
		Assert.Equal(new[] { "friend" }, aSend.To);
		Request aReceived = new Request();
		aReceived.Receive(aSend.Data);
		Assert.Equal(RequestKind.INVITE, aReceived.GetKind());
		// Null, unparsable text, a missing Kind and an unknown kind name must each reset the kind
		// to UNKNOWN; it is set to INVITE first so the reset can be seen.
		foreach (string aData in new[] { null, "not json", "{}", "{\"Kind\":\"NOPE\"}" })
		{
			aReceived.SetKind(RequestKind.INVITE);
			aReceived.Receive(aData);
			Assert.Equal(RequestKind.UNKNOWN, aReceived.GetKind());
		}
	}

	[Fact]
	public void RenderSettingsAreAppliedAndPutBackWhenTheControllerGoes()
	{
		// These are the baseline values that the controller must restore when it goes.
		RenderSettings.fogDensity = 0.25f;
		RenderSettings.fogMode = FogMode.Linear;
		GameObject aObject = new GameObject("Settings");
		// The object stays inactive while its fields are set, so the settings are applied only on
		// activation, with their final values.
		aObject.SetActive(false);
		RenderSettingsController aController = aObject.AddComponent<RenderSettingsController>();
		aController.Fog = true;
		aController.FogMode = FogMode.Exponential;
		aController.FogDensity = 0.5f;
		aController.FogColor = new Color(1, 0, 0);
		aController.Skybox = new Material();
		aObject.SetActive(true);
		Assert.True(RenderSettings.fog);
		Assert.Equal(FogMode.Exponential, RenderSettings.fogMode);
		Assert.Equal(0.5f, RenderSettings.fogDensity);
		Assert.Equal(new Color(1, 0, 0), RenderSettings.fogColor);
		Assert.Same(aController.Skybox, RenderSettings.skybox);
		Object.Destroy(aObject);
		// The asserts right after Destroy expect the earlier fog mode and density to be back
		// already, with fog off and no skybox.
		Assert.False(RenderSettings.fog);
		Assert.Equal(FogMode.Linear, RenderSettings.fogMode);
		Assert.Equal(0.25f, RenderSettings.fogDensity);
		Assert.Null(RenderSettings.skybox);
	}
}
