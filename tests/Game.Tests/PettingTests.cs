// Petting: a press on a body part, held still (tap) or moved (stroke), starts the reaction and
// its need action.
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PettingTests : MainScreenBase
{
    [Theory]
    [InlineData("body", 0, "Tickles", 4)]
    [InlineData("body", 50, "PatsOnStomach", 5)]
    [InlineData("head", 50, "PatsOnHead", 5)]
    [InlineData("head", 0, "Sneeze", 0)]
    public void PressOnBodyPartStartsReactionAndAction(string part, float move, string reaction, int happiness)
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject bodyPart = new GameObject(part);
        bodyPart.tag = part;
        bodyPart.AddComponent<BoxCollider>();
        Taps taps = Make<Taps>("Taps");
        taps.animator = taps.gameObject.AddComponent<Animator>();
        taps.animator.SetStateTag("Idle", "Idle");
        taps.animator.Play("Idle");
        SGameIA.init(Data, Activate(taps));
        Host.Step();

        Vector3 centre = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Input.SetMousePosition(centre);
        Input.SetMouseButton(0, true);
        Host.Step();
        Input.SetMousePosition(centre + new Vector3(move, 0, 0));
        Host.StepSeconds(0.4f);
        Input.SetMouseButton(0, false);
        Host.Step();

        Assert.True(taps.animator.GetBool(reaction));
        Assert.Equal(80 + happiness, SGamePackageSave.GetInstance().m_happiness);
        // TICKLES and PATS each give 2 XP when the previous run is closed.
        Assert.Equal(happiness > 0 ? 2u : 0u, SGamePackageSave.GetInstance().m_LevelPoints);
        Assert.Empty(Host.Errors);
    }

    /// <summary>A tap released before its reaction starts gets that one reaction; the reaction's end starts no other.</summary>
    [Fact]
    public void QuickTapReactsOnceAndNotAgainAfterTheReactionEnds()
    {
        BuildMain(false);
        Activate(BuildPet());
        Host.Step();
        Taps taps = Object.FindObjectOfType<Taps>();
        taps.animator.SetStateTag("Idle", "Idle");
        taps.animator.Play("Idle");
        new GameObject("right_foot").AddComponent<BoxCollider>().tag = "right_foot";
        Input.SetMousePosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        Input.SetMouseButton(0, true);
        Host.Step();
        Input.SetMouseButton(0, false);
        Host.StepSeconds(0.4f);
        Assert.True(taps.animator.GetBool("JumpRight"));

        taps.EndHoldAndJump();
        Host.StepSeconds(0.5f);
        Assert.False(taps.animator.GetBool("JumpRight"));
        Assert.Empty(Host.Errors);
    }
}
