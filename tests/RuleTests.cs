// The rules and branches that the jobs rest on.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class RuleTests {

    [Fact]
    public void BeamSkipsAPlayerInShockWaveWithoutRecordingIt() {
        Arena();
        Calm();
        Run(0.1f);
        MyPlayer owner = Player(0), player = Player(1);
        // Player 1's own Action2 puts it in ShockWave. A shockwave instance from the pool, given
        // player 0 as owner and placed on player 1, pushes nothing that frame. It must still push
        // once the player is back in Movements, so the skip leaves no record that would block the
        // later hit.
        Program.Input("1 Action2 1");
        Run(0.1f);
        Assert.Equal("ShockWave", Anim(player).state);
        ParticleWaveEffect beam = GlobalFactory.Get<ISoundParticle>(owner.particlePrefabShockWave).GetActiveInstance().GetComponent<ParticleWaveEffect>();
        beam.owner = owner.gameObject;
        beam.transform.position = player.transform.position;
        Assert.Equal(0, Pushes(Log(Program.Frame), player));

        Assert.True(RunUntil(() => Anim(player).state == "Movements", 0.5f));
        beam.transform.position = player.transform.position;
        Assert.Equal(1, Pushes(Log(Program.Frame), player));
    }

    [Fact]
    public void NoAttackWhileTheCountdownIsAbove90() {
        Arena();
        Calm();
        // With jamTime 95, no wave may come in the first 1.1 s, while by about 5.1 s in, Action1
        // must send one.
        Find<JamManager>("JamManager").jamTime = 95;
        Run(0.1f);
        Program.Input("0 Action1 1");
        Assert.False(RunUntil(() => Live<ParticleWaveEffect>().Any(), 1));
        Program.Input("0 Action1 0");
        Run(4);
        Program.Input("0 Action1 1");
        Assert.True(RunUntil(() => Live<ParticleWaveEffect>().Any(), 1));
    }

    [Fact]
    public void StaminaStaysBetween0And10() {
        Arena();
        Calm();
        MyPlayer player = Player(0);
        // Six seconds of bumper alone drain stamina to exactly 0 and drop the player back to
        // Movements. Eleven seconds of rest then stop it at exactly 10.
        Program.Input("0 RightBumper 1");
        Run(6);
        Assert.Equal(0, player.Stamina);
        Assert.Equal("Movements", Anim(player).state);
        Program.Input("0 RightBumper 0");
        Run(11);
        Assert.Equal(10, player.Stamina);
    }

    [Fact]
    public void DiskDoesNotStunAPushedPlayer() {
        Arena();
        GameObject prefab = Find<DJBehaviour>("DJ").diskPrefab;
        Calm();
        Run(0.1f);
        MyPlayer player = Player(1);
        // With a disk set one unit above the player, there is no stun while the player is Pushed,
        // but a stun once it is back in Movements.
        player.Pushed(Player(0).gameObject, 1);
        Program.Frame();
        Assert.Equal("Pushed", Anim(player).state);
        Disk disk = (Disk)GlobalFactory.Get<IDisk>(prefab);
        disk.transform.position = player.transform.position + Vector3.up;
        Program.Frame();
        Assert.False(Anim(player).GetBool("Stunned"));

        Assert.True(RunUntil(() => Anim(player).state == "Movements", 0.5f));
        disk.transform.position = player.transform.position + Vector3.up;
        Program.Frame();
        Assert.True(Anim(player).GetBool("Stunned"));
    }

    [Fact]
    public void ExplosionSkipsStunnedPlayersAndComesOncePerFall() {
        Arena();
        Calm();
        // jamTime 1 starts the fall almost at once, and player 2 is stunned for 10 s. The loop
        // keeps the most explosions seen alive at once and stops when one has come and the strobe
        // is no longer falling. Three pushes shared among the other players and a maximum of one
        // explosion are required.
        Find<JamManager>("JamManager").jamTime = 1;
        Run(0.1f);
        MyPlayer stunned = Player(2);
        stunned.Stunned(10);
        int explosions = 0;
        string log = Log(() => RunUntil(() => {
            explosions = System.Math.Max(explosions, Live<ParticleWaveEffectFinal>().Length);
            return explosions > 0 && !Find<StroboBehaviour>("Strobo").Falling;
        }, 8));
        Assert.Equal(0, Pushes(log, stunned));
        Assert.Equal(3, Pushes(log, Player(0)) + Pushes(log, Player(1)) + Pushes(log, Player(3)));
        Assert.Equal(1, explosions);
    }
}
