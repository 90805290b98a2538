using UnityEngine;
using UnityStub;
using Xunit;

public class LevelTests
{
    [Fact]
    public void EnemyBulletReachesThePlayerAndCostsAPoint()
    {
        World.Load(1);
        Player player = Object.FindObjectOfType<Player>();
        World.Spawn<ShooterEnemy>(new Vector3(0, 0, 6));
        Engine.Run(2.5f);
        Assert.Equal(player.maxHealth - 1, player.health);
        Assert.Equal(player.health, player.healthSlider.value);
    }
}
