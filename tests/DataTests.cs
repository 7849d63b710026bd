/*
 * Checks BonusType texts and random picks and the JSON built by JSONBuilder. The assembly
 * attribute below turns off parallel runs across test classes, because the tests share static
 * state such as the static Random seed and the World, and parallel tests would change it under
 * each other.
 */
using System.Linq;
using SimpleJSON;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BonusTypeTests
{
	[Fact]
	public void EachTypeHasItsTitleAndDescription()
	{
		Assert.Equal("Rose Boost", BonusType.roseBoost.GetTitle());
		Assert.Equal("Slower Bulls Boost", BonusType.slowMotionBulls.GetTitle());
		Assert.Equal("All bulls are slower on your next game!", BonusType.slowMotionBulls.GetDescription());
	}

	[Fact]
	public void RandomTypesAreDistinctAndClampedToTheTypeCount()
	{
		// A fixed seed makes the random picks the same on every run.
		UnityEngine.Random.seed = 7;
		BonusType[] two = BonusTypeExtensions.GetRandomBonusTypes(2);
		Assert.Equal(2, two.Length);
		Assert.NotEqual(two[0], two[1]);

		// Asking for more types than exist is clamped to the four types, each appearing once; a
		// negative count gives an empty array.
		BonusType[] all = BonusTypeExtensions.GetRandomBonusTypes(10);
		Assert.Equal(4, all.Length);
		Assert.Equal(4, all.Distinct().Count());
		Assert.Empty(BonusTypeExtensions.GetRandomBonusTypes(-1));
	}
}

public class JSONBuilderTests
{
	[Fact]
	public void ChainedKeysGiveJsonTextAndARepeatedKeyOverwrites()
	{
		// The later Set of "text" replaces the value SetText gave, so the parsed object has two
		// keys, not three.
		JSONNode node = new JSONBuilder().SetType("note").SetText("first").Set("text", "second").Eval();

		JSONNode parsed = JSONNode.Parse(node.ToString());
		Assert.Equal("note", (string)parsed["type"]);
		Assert.Equal("second", (string)parsed["text"]);
		Assert.Equal(2, parsed.Count);
	}
}
