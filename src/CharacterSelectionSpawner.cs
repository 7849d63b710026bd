/*
 * Builds a horizontal row of costume models that the player can drag with the mouse, fling with
 * momentum and settle on the costume nearest the centre. Start spawns one prefab per costume.
 * Update tracks the drag against a z = 0 plane, keeps a ring buffer of recent drag speeds and
 * averages them on release. It then decelerates linearly and, once stopped, tweens the row so the
 * active costume is centred. Whenever the row isn't snapping, the costume closest to world x = 0
 * becomes active: it is enlarged, spun, spread apart from its neighbours and shown on the details
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterSelectionSpawner : MonoBehaviour
{
  /// <summary>
  /// Number of recent drag frames averaged to get the fling speed.
  /// </summary>
  public const int NUM_FRAMES_HISTORY = 10;

  public Camera camera;
  public Camera overCamera;
  public float scaleUpDuration = 0.5f;
  public float scaleDownDuration = 0.25f;
  public ActiveValraroPanel activeValraroPanel;
  public GameObject costumePrefab;
  public float maxScaleAmount;
  public float spaceWidth;
  public float maxOutOfBoundsDistance;

  /// <summary>
  /// The z = 0 plane that mouse rays hit, turning screen positions into world drag positions.
  /// </summary>
  Plane plane;
  Vector3 worldDownPosition;
  Vector3 transformDownPosition;

  public float decelerationMultiplier;
  public float elasticDuration;

  private Vector3 prevTransformPosition;
  private int previousVelocityIndex;
  /// <summary>
  /// Ring buffer of per-frame drag speeds along x; previousVelocityIndex is the next slot to write.
  /// </summary>
  private float[] previousVelocities;
  /// <summary>
  /// Current fling speed along x, in world units per second.
  /// </summary>
  private float vx;
  /// <summary>
  /// True while the elastic snap tween runs. It blocks deceleration and active-costume updates
  /// until ZeroVelocity clears it.
  /// </summary>
  private bool isSnapping;
  private Vector3 firstPosition;
  private Vector3 lastPosition;

  private SelectableValraro activeCostume;
  private SelectableValraro[] selectableCostumes;

  void Start()
  {
    plane = new Plane(Vector3.forward, Vector3.zero);
    previousVelocities = new float[NUM_FRAMES_HISTORY];
    SpawnValraroPrefabs();
  }

  private void SpawnValraroPrefabs()
  {
    ValraroCostume[] costumes = PlayerData.GetInstance().costumeTracker.valraroCostumeData.ToArray();

    List<SelectableValraro> selectableCostumeList = new List<SelectableValraro>();
    int unlockedValraroCount = 0;
    for (int i = 0; i < costumes.Length; i++)
    {
      // Costumes are spawned at world x = i * spaceWidth in the order of the costume data, so
      // spaceWidth 2 puts the fourth one at x = 6. SetActiveCostume later spreads them further.
      GameObject costumeInstance = Instantiate(costumePrefab, Vector3.right * i * spaceWidth, Quaternion.identity) as GameObject;
      costumeInstance.transform.parent = transform;
      costumeInstance.transform.localScale = Vector3.one;
      SelectableValraro valraroChild = costumeInstance.GetComponent<SelectableValraro>();
      valraroChild.InitAs(costumes[i]);
      selectableCostumeList.Add(valraroChild);

      if (costumes[i].isOwned)
      {
        unlockedValraroCount++;
      }
    }

    selectableCostumes = selectableCostumeList.ToArray();
  }

  public void UpdateAlphas()
  {
    for (int i = 0; i < selectableCostumes.Length; i++)
    {
      selectableCostumes[i].UpdateShadedOwnership();
    }
  }

  /// <summary>
  /// Sets the current active costume rotation.
  /// </summary>
  /// <param name="f">The angle to set the rotation to</param>
  public void SetCurrentCostumeRotation(float f)
  {
    if (activeCostume != null)
    {
      activeCostume.SetRotation(f);
    }
  }

  void Update()
  {
    // mouse is pressed down
    if (Input.GetMouseButtonDown(0))
    {
      isSnapping = false;
      // Records the drag origin, both the row's position and the world point under the cursor, so
      // later frames move the row by the cursor's offset from here.
      transformDownPosition = transform.position;
      worldDownPosition = MouseRaycast();
      prevTransformPosition = transformDownPosition;
      // Grabbing the row stops a running snap tween, and isSnapping was cleared above so the drag
      // takes over.
      LeanTween.cancel(gameObject);
    }
    // mouse is pressed
    // update position
    else if (Input.GetMouseButton(0))
    {
      Vector3 deltaPosition = MouseRaycast() - worldDownPosition;
      transform.position = transformDownPosition + Vector3.right * (deltaPosition.x);
      // This frame's speed in world units per second. Older entries are overwritten after
      // NUM_FRAMES_HISTORY frames.
      previousVelocities[previousVelocityIndex] = (transform.position - prevTransformPosition).x / Time.deltaTime;
      previousVelocityIndex = (previousVelocityIndex + 1) % previousVelocities.Length;
      prevTransformPosition = transform.position;
      ClampToBounds();
    }
    // mouse is raised
    // set acceleration
    else if (Input.GetMouseButtonUp(0))
    {
      // Averages only the non-zero entries, so frames where the cursor stood still don't dilute
      // the fling; for example, 4 and 6 among zeros give 5. Every entry ends up zero, so the next
      // drag starts with a clean history.
      float sum = 0f;
      int v = 0;
      for (int i = 0; i < previousVelocities.Length; i++)
      {
        if (Mathf.Abs(previousVelocities[i]) > Mathf.Epsilon)
        {
          sum += previousVelocities[i];
          v++;
          previousVelocities[i] = 0f;
        }
      }
      if (v > 0)
      {
        vx = sum / v;
        if (float.IsNaN(vx))
        {
          vx = 0f;
        }
      }
      else
      {
        vx = 0f;
      }
      // Releasing past an edge cancels the fling.
      if (ClampToBounds())
      {
        vx = 0f;
      }
    }
    // mouse is not pressed
    // decelerate velocity
    else
    {
      // move using acceleration
      if (!isSnapping)
      {
        if (Mathf.Abs(vx) > Mathf.Epsilon)
        {
          // Linear deceleration of decelerationMultiplier units per second squared. For example,
          // vx 5 with multiplier 10 and a 0.02 s frame drops to 4.8 and moves the row 0.096. When
          // a step would pass zero, the speed is set to 0 instead of reversing.
          float vDec = Mathf.Sign(vx) * -decelerationMultiplier * Time.deltaTime;

          if (Mathf.Abs(vDec) > Mathf.Abs(vx))
          {
            vx = 0f;
          }
          else
          {
            vx += vDec;
            transform.position += Vector3.right * vx * Time.deltaTime;
          }
        }
        else
        {
          // Once the row has stopped, the nearest costume is picked and the row snaps to it.
          // isSnapping then skips this branch until the tween ends.
          UpdateActiveCostume();
          SnapToActiveCostume();
        }
      }
      // Hitting an edge zeroes the speed and also clears isSnapping.
      if (ClampToBounds())
      {
        ZeroVelocity();
      }
    }

    // Skipped while snapping, so the elastic overshoot doesn't swap the active costume in the
    // middle of the tween.
    if (!isSnapping)
    {
      UpdateActiveCostume();
    }
  }

  void SnapToActiveCostume()
  {
    isSnapping = true;
    // Moves the row by the negative of the costume's local offset, bringing that costume to the
    // centre point that the active pick measures against. ZeroVelocity runs when the tween
    // completes.
    LeanTween.move(gameObject, -activeCostume.transform.localPosition, elasticDuration)
      .setOnComplete(ZeroVelocity)
      .setEase(LeanTweenType.easeOutElastic);
  }

  void ZeroVelocity()
  {
    isSnapping = false;
    vx = 0f;
  }

  /// <summary>
  /// Lets the row overshoot by maxOutOfBoundsDistance at either end: the first costume can go that
  /// far right of the centre and the last one that far left. For example, a last costume at local x
  /// 8 with a distance of 1 gives the range -9 to 1. Returns true when it had to clamp, and
  /// assigning Vector3.right * x also sets y and z to 0.
  /// </summary>
  bool ClampToBounds()
  {
    if (transform.position.x > maxOutOfBoundsDistance)
    {
      transform.position = Vector3.right * maxOutOfBoundsDistance;
      return true;
    }

    if (transform.position.x < (-selectableCostumes[selectableCostumes.Length - 1].transform.localPosition.x - maxOutOfBoundsDistance))
    {
      transform.position = Vector3.right * (-selectableCostumes[selectableCostumes.Length - 1].transform.localPosition.x - maxOutOfBoundsDistance);
      return true;
    }
    
    return false;
  }

  /// <summary>
  /// Iterates through all possible costumes
  /// and sets the closest costume to the focus point as active
  /// </summary>
  void UpdateActiveCostume()
  {
    // get the closest costume to the center
    int closestIndex = -1;
    float closestValue = Mathf.Infinity;
    // Distance is measured from world x = 0, the spot the snap aims at. Ties keep the earlier
    // costume because the comparison is strict.
    for (int i = 0; i < selectableCostumes.Length; i++)
    {
      float positionDiff = Mathf.Abs(selectableCostumes[i].transform.position.x);
      if (positionDiff < closestValue)
      {
        closestIndex = i;
        closestValue = positionDiff;
      }
    }

    // set the new active costume
    if (selectableCostumes[closestIndex] != activeCostume)
    {
      SetActiveCostume(selectableCostumes[closestIndex]);
    }
  }

  /// <summary>
  /// Deactivates and shrinks the previous costume and lays the row out again around the new one. It
  /// then enlarges the new one with an elastic tween and fills the details panel.
  /// </summary>
  void SetActiveCostume(SelectableValraro costume)
  {
    // reference old active costume
    if (activeCostume != null)
    {
      activeCostume.SetAsInactive();

      // clean up any effect running for the active costume
      LeanTween.cancel(activeCostume.gameObject);
      
      LeanTween.scale(activeCostume.gameObject, Vector3.one, scaleDownDuration)
        .setEase(LeanTweenType.easeOutExpo);
    }

    // change the position of the costumes
    bool isBefore = false;
    // Costumes before the active one sit half a spaceWidth left of their base spot and those after
    // it half a spaceWidth right, widening the gap on both sides. With spaceWidth 2 and index 2
    // active, indexes 1, 2 and 3 sit at x = 1, 4 and 7.
    for (int i = 0; i < selectableCostumes.Length; i++)
    {
      if (selectableCostumes[i] == costume)
      {
        selectableCostumes[i].transform.localPosition = Vector3.right * i * spaceWidth;
        isBefore = true;
      }
      else if (isBefore)
      {
        selectableCostumes[i].transform.localPosition = Vector3.right * (i + 0.5f) * spaceWidth;
      }
      else
      {
        selectableCostumes[i].transform.localPosition = Vector3.right * (i - 0.5f) * spaceWidth;
      }
    }

    activeCostume = costume;
    activeCostume.SetAsActive();
    string details = activeCostume.valraroCostume.description;
    string name = activeCostume.valraroCostume.name;
    string id = activeCostume.valraroCostume.id;
    // If price isn't an integer string, int.Parse throws here, before the panel is updated.
    int price = int.Parse(activeCostume.valraroCostume.price);
    activeValraroPanel.SetPanelAs(activeCostume.valraroCostume);

    // increment the scale of the costume with Leantween
    LeanTween.cancel(activeCostume.gameObject);
    LeanTween.scale(activeCostume.gameObject, Vector3.one * maxScaleAmount, scaleUpDuration)
      .setEase(LeanTweenType.easeOutElastic);
  }

  private Vector3 MouseRaycast()
  {
    Ray mouseRay = camera.ScreenPointToRay(Input.mousePosition);
    float enter;
    // A ray parallel to the plane, or pointing away from it, misses, and the position then reads
    // as the origin.
    if (plane.Raycast(mouseRay, out enter))
    {
      return mouseRay.GetPoint(enter);
    }

    return Vector3.zero;
  }
}
