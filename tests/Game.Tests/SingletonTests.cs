using Xunit;

public class SingletonTests
{
    public class Counter { public int n; }

    [Fact]
    public void InstanceIsSharedUntilReset()
    {
        Singleton<Counter>.Instance.n = 3;
        Assert.Equal(3, SystemBasis<Counter>.Instance.n);
        Singleton<Counter>.Reset();
        Assert.Equal(0, SystemBasis<Counter>.Instance.n);
    }
}
