using UnityEngine;
using Xunit;

public class ScriptTests : World {

	[Fact]
	public void Session004_EachSpaceTakesOneHitpointFromEachEnemy() {
		new GameObject("practice").AddComponent<Session004>();
		Engine.Frame();
		Input.Press(KeyCode.Space);
		Engine.Frame();
		Assert.Equal("99\n149\n", log.ToString());
		Engine.Frames(2);
		Input.Press(KeyCode.Space);
		Engine.Frame();
		Assert.Equal("99\n149\n98\n148\n", log.ToString());
	}
}
