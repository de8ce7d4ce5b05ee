using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FlagManagerTests
{
	[Fact]
	public void SetGetAndResetWorkOnSingleBits()
	{
		var f = new FlagManager();
		f.FlagSet(37);
		Assert.True(f.FlagGet(37));
		// Each element holds 32 flags, so 37 = 32 + 5 is bit 5 of data[1].
		Assert.Equal(1 << 5, f.data[1]);
		Assert.False(f.FlagGet(36));
		f.FlagReset(37);
		// Resetting a flag that was never set has no effect.
		f.FlagReset(38);
		Assert.False(f.FlagGet(37));
		Assert.False(f.FlagGet(38));
		Assert.Equal(0, f.data[1]);
	}

	[Fact]
	public void NumbersOutsideTheRangeAreIgnoredAndReadAsUnset()
	{
		var f = new FlagManager();
		f.FlagSet(-1);
		// Only 0 to 511 are valid. Setting -1 or 512 is ignored, and reading them returns false.
		f.FlagSet(512);
		f.FlagSet(511);
		Assert.False(f.FlagGet(-1));
		Assert.False(f.FlagGet(512));
		Assert.True(f.FlagGet(511));
		f.ClearAll();
		Assert.False(f.FlagGet(511));
	}
}
