using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

/// <summary>
/// One test a job, through the scene and the commands of the start. The engine stand-in is static,
/// so these run one after another, in this one class.
/// </summary>
public class JobTests
{
  /// <summary>
  /// Collects everything the game prints; xUnit makes a new instance per test, so each test starts
  /// with an empty writer.
  /// </summary>
  readonly StringWriter output = new StringWriter();

  public JobTests() => Console.SetOut(output);

  /// <summary>
  /// Commands run in the given order, so later ones see the effects of earlier ones, such as "join"
  /// coming before any axis input.
  /// </summary>
  static Game Start(params string[] commands)
  {
    var game = new Game();
    foreach (string command in commands) game.Command(command);
    return game;
  }

  /// <summary>
  /// Players are numbered from 1 in commands and asserts, so player 1 is players[0].
  /// </summary>
  static Player_Controller Player(Game game, int number) => game.players[number - 1].GetComponent<Player_Controller>();

  static GameObject Icon(Rover_Manager rover) => Game.Get<GameObject>(rover, "assignedIcon");

  /// <summary>
  /// The wheel order matters to the asserts below: the first two wheels steer and the last two
  /// drive.
  /// </summary>
  static WheelCollider[] Wheels(Rover_Manager rover) =>
    Game.Get<Wheel_Movement[]>(rover.GetComponent<Car_Movement>(), "wheels").Select(w => w.GetComponent<WheelCollider>()).ToArray();

  /// <summary>
  /// Canceled carries 0 and the other phases carry 1, as a released or pressed button would.
  /// </summary>
  static InputAction.CallbackContext Phase(InputActionPhase phase) => new InputAction.CallbackContext(phase, phase == InputActionPhase.Canceled ? 0 : 1);

  [Fact]
  public void PlayersJoinWithTheirColourAndTheFirstFreeRover()
  {
    Game game = Start();
    // Before anyone joins, no rover shows its player icon.
    Assert.False(Icon(game.armRover).activeSelf);
    Rover_Manager[] rovers = { game.armRover, game.elevatorRover };
    for (int number = 1; number <= 2; number++)
    {
      game.Command("join");
      Assert.Equal(number, Player_Controller_Manager.ReturnPlayerCount());
      Assert.Equal(game.playerColours[number - 1], Player(game, number).Return_PlayerColour());
      Assert.Same(rovers[number - 1], Player(game, number).Return_Rover());
      Assert.True(Icon(rovers[number - 1]).activeSelf);
      Assert.Equal(game.playerColours[number - 1], Icon(rovers[number - 1]).GetComponent<MeshRenderer>().material.color);
    }
    // A third player joins after both rovers are taken, so it gets none and the arm rover's icon
    // keeps player 1's colour.
    game.Command("join");
    Assert.Null(Player(game, 3).Return_Rover());
    Assert.Equal(game.playerColours[0], Icon(game.armRover).GetComponent<MeshRenderer>().material.color);
  }

  [Fact]
  public void AxisInputSetsSteerMotorAndBrakeOfTheRoversWheels()
  {
    Game game = Start("join", "h 1 0.5", "v 1 1");
    WheelCollider[] wheels = Wheels(game.armRover);
    // A steer input of 0.5 gives 15 degrees on the front pair; a throttle of 1 gives 2000 on the
    // rear pair.
    Assert.Equal(new[] { 15f, 15f, 0, 0 }, wheels.Select(w => w.steerAngle));
    Assert.Equal(new[] { 0, 0, 2000f, 2000f }, wheels.Select(w => w.motorTorque));
    Assert.All(wheels, w => Assert.Equal(0, w.brakeTorque));

    // At rest, reverse input counts as against the direction of travel.
    game.Command("v 1 -1");
    Assert.All(wheels, w => Assert.Equal((0f, 2000f), (w.motorTorque, w.brakeTorque)));

    // At half of maxSpeed the motor torque and the steering range are halfway down.
    game.armRover.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
    game.Command("v 1 1");
    // With the rover at 10, the same full throttle now gives 1000 instead of 2000, and the same
    // half steer gives 10 degrees instead of 15.
    Assert.Equal(new[] { 10f, 10f, 0, 0 }, wheels.Select(w => w.steerAngle));
    Assert.Equal(new[] { 0, 0, 1000f, 1000f }, wheels.Select(w => w.motorTorque));
    Assert.All(wheels, w => Assert.Equal(0, w.brakeTorque));
  }

  [Fact]
  public void ChangeTakesAFreeRoverWithinSixAndRefusesATakenOne()
  {
    Game game = Start("join", "v 1 1");
    // At x = -4 the elevator rover is out of reach, so the change request leaves player 1 on the
    // arm rover.
    game.elevatorRover.transform.position = new Vector3(-4, 0.5f, 0);
    game.Command("wait 0.1");
    game.Command("change 1");
    Assert.Same(game.armRover, Player(game, 1).Return_Rover());

    game.elevatorRover.transform.position = new Vector3(-1, 0.5f, 0);
    game.Command("wait 0.1");
    game.Command("change 1");
    Assert.Same(game.elevatorRover, Player(game, 1).Return_Rover());
    Assert.False(Icon(game.armRover).activeSelf);
    Assert.True(Icon(game.elevatorRover).activeSelf);
    // The rover that was left loses its motor torque, and the new rover picks up the throttle of 1
    // that is still held, giving 2000 on a rear wheel.
    Assert.All(Wheels(game.armRover), w => Assert.Equal(0, w.motorTorque));
    Assert.Equal(2000f, Wheels(game.elevatorRover)[2].motorTorque);

    game.Command("join");
    game.Command("change 2");
    // Player 2 joined onto the free arm rover and asks for the elevator rover, which player 1
    // holds, so nothing changes and the message is printed.
    Assert.Contains("Rover is already assigned to a player!!!", output.ToString());
    Assert.Same(game.armRover, Player(game, 2).Return_Rover());
    Assert.Same(game.elevatorRover, Player(game, 1).Return_Rover());
  }

  [Fact]
  public void ArmRoverGrabsAndReleasesWhatIsInReachAndRaisesItsArms()
  {
    Game game = Start("join");
    Transform item = game.quest.Return_ObjectiveItem();
    Transform grabPoint = Game.Get<Transform>(game.armRover, "grabPosition");
    // At x = 24 the rover is far from the item, so the grab press leaves the item loose.
    game.armRover.transform.position = new Vector3(24, 0.5f, 0);
    game.Command("wait 0.1");
    game.Command("a1 1");
    Assert.Null(item.parent);

    // Placed 1.5 from the grab point, the item is in reach, and it snaps onto the grab point and
    // turns kinematic.
    item.position = grabPoint.position + new Vector3(1.5f, 0, 0);
    game.Command("wait 0.1");
    game.Command("a1 1");
    Assert.Same(grabPoint, item.parent);
    // The positions are compared as strings, which round to two decimals and so ignore tiny float
    // drift.
    Assert.Equal(grabPoint.position.ToString(), item.position.ToString());
    Assert.True(item.GetComponent<Rigidbody>().isKinematic);
    game.Command("a1 1");
    Assert.Null(item.parent);
    Assert.False(item.GetComponent<Rigidbody>().isKinematic);

    Transform arms = Game.Get<Transform>(game.armRover, "arms");
    game.Command("a2 1");
    // Each a2 press toggles the arms between the up and down rotations.
    Assert.Equal(Game.Get<Transform>(game.armRover, "arms_Up_Rotation").rotation.ToString(), arms.rotation.ToString());
    game.Command("a2 1");
    Assert.Equal(Game.Get<Transform>(game.armRover, "arms_Down_Rotation").rotation.ToString(), arms.rotation.ToString());
  }

  [Fact]
  public void ElevatorRoverTiltsItsRampToTheGroundAndGlidesItsPlatform()
  {
    Game game = Start("join", "join", "a1 2");
    Transform ramp = Game.Get<Transform>(game.elevatorRover, "ramp");
    Assert.Equal(Game.Get<Transform>(game.elevatorRover, "rampOpenPosition").position.ToString(), ramp.position.ToString());
    // The ray from 1 behind the open point hits the ground 0.5 below it: atan(0.5 / 1) = 26.57 degrees.
    Assert.Equal("(-1.00, 0.00, -3.00)", game.elevatorRover.testBallForRay.position.ToString());
    Assert.Equal(Quaternion.Euler(-26.57f, 0, 0).ToString(), ramp.rotation.ToString());
    game.Command("a1 2");
    Assert.Equal(Game.Get<Transform>(game.elevatorRover, "rampClosedPosition").position.ToString(), ramp.position.ToString());
    Assert.Equal(Quaternion.identity.ToString(), ramp.rotation.ToString());
    // Once the rover has turned, the ramp closes back to the rover's heading.
    game.elevatorRover.transform.rotation = Quaternion.Euler(0, 90, 0);
    game.Command("a1 2");
    game.Command("a1 2");
    Assert.Equal(game.elevatorRover.transform.rotation.ToString(), ramp.rotation.ToString());

    Transform platform = Game.Get<Transform>(game.elevatorRover, "platform");
    game.Command("a2 2");
    // The press starts a glide rather than a jump: before any wait, the platform is only at height
    // 1.5.
    Assert.Equal("(-1.00, 1.50, 0.00)", platform.position.ToString());
    game.Command("wait 1");
    Assert.Equal(Game.Get<Transform>(game.elevatorRover, "platformUpPosition").position, platform.position);
    game.Command("a2 2");
    Assert.Equal("(-1.00, 2.50, 0.00)", platform.position.ToString());
  }

  [Fact]
  public void DeliveringTheItemCompletesTheQuestOnceAndSlidesThePopUpInAndOut()
  {
    Game game = Start("join");
    Transform dropOff = Game.Get<Transform>(game.quest, "objectiveDropOffLocation");
    // A copy of the item prefab placed in the drop-off does not complete the quest.
    UnityEngine.Object.Instantiate(game.itemPrefab).transform.position = dropOff.position;
    game.Command("wait 0.1");
    Assert.False(game.quest.Return_IfObjectiveComplete());

    GameObject item = game.quest.Return_ObjectiveItem().gameObject;
    // This single press ends in delivery, which clears the quest's item and the rover's holding
    // flag.
    game.Command("a1 1");
    Assert.True(game.quest.Return_IfObjectiveComplete());
    Assert.Null(game.quest.Return_ObjectiveItem());
    Assert.False(item.activeSelf);
    Assert.False(Game.Get<bool>(game.armRover, "isHoldingObjects"));
    Assert.Equal("Objective: Deliver the sample Complete!", game.popUpText.text);

    game.Command("wait 1");
    // The pop-up slides in to y 100 and holds there through the next second, then slides out to
    // -200.
    Assert.Equal(100, game.popUp.localPosition.y);
    game.Command("wait 1");
    Assert.Equal(100, game.popUp.localPosition.y);
    game.Command("wait 2");
    Assert.Equal(-200, game.popUp.localPosition.y);
    // The completion message is printed exactly once across all the waits.
    Assert.Single(output.ToString().Split('\n'), line => line.StartsWith("Objective: Deliver the sample Complete!"));

    // An item that no rover holds, pushed into the drop-off, is delivered and removed too.
    game = Start("join");
    item = game.quest.Return_ObjectiveItem().gameObject;
    dropOff = Game.Get<Transform>(game.quest, "objectiveDropOffLocation");
    item.transform.position = dropOff.position + new Vector3(0, 0, 1);
    game.Command("wait 0.1");
    Assert.True(game.quest.Return_IfObjectiveComplete());
    Assert.Null(game.quest.Return_ObjectiveItem());
    Assert.False(item.activeSelf);
    // Removing an item that no rover holds must not print an exception.
    Assert.DoesNotContain("Exception", output.ToString());
  }

  [Fact]
  public void CameraFollowsTheFallbackUntilPlayersJoinThenTheirRoversAverage()
  {
    Game game = Start();
    Assert.Equal("(0.00, 12.00, -20.00)", game.cameraTransform.position.ToString());
    game.Command("join");
    // After one join the camera leaves the fallback point and follows the single rover.
    Assert.Equal("(4.00, 12.50, -10.00)", game.cameraTransform.position.ToString());
    game.Command("join");
    // The second rover pulls the average toward itself: x moves from 4 to 1.5, while height and
    // depth stay the same.
    Assert.Equal("(1.50, 12.50, -10.00)", game.cameraTransform.position.ToString());
  }

  [Fact]
  public void OnlyTheButtonsPerformedPhaseActs()
  {
    Game game = Start("join");
    Input input = game.players[0];
    Transform arms = Game.Get<Transform>(game.armRover, "arms");
    string armsDown = arms.rotation.ToString();
    // The join message is cleared, so any later text can only come from the presses below.
    output.GetStringBuilder().Clear();
    foreach (Action<InputAction.CallbackContext> button in new Action<InputAction.CallbackContext>[]
      { input.OnJoinInput, input.OnChangeRover, input.OnUseRover_Action_1, input.OnUseRover_Action_2 })
    {
      button(Phase(InputActionPhase.Started));
      button(Phase(InputActionPhase.Canceled));
    }
    // The short wait gives any delayed effect of the Started and Canceled presses a chance to
    // appear before the asserts.
    game.Wait(0.1f);
    Assert.Equal("", output.ToString());
    Assert.Same(game.armRover, Player(game, 1).Return_Rover());
    Assert.False(game.quest.Return_IfObjectiveComplete());
    Assert.Equal(armsDown, arms.rotation.ToString());

    // The same button in the Performed phase does move the arms, so the earlier silence comes from
    // the phase check alone.
    input.OnUseRover_Action_2(Phase(InputActionPhase.Performed));
    Assert.NotEqual(armsDown, arms.rotation.ToString());
  }
}
