/*
 * Builds a row of formation slots as child transforms in Awake and hands them out in index order
 * through OccupyFirstVacantSpot; ClearRow frees every slot without moving or removing the
 * transforms.
 */
using UnityEngine;

public class EnemyRow : MonoBehaviour
{
    [SerializeField] private int spotCount;
    [SerializeField] private int levels;
    [SerializeField] private float horizontalSpacing;
    [SerializeField] private float verticalSpacing;

    Transform[] spots;
    bool[] occupied;

    float offsetY;

    // Awake is called when the script instance is being loaded
    void Awake()
    {
        spots = new Transform[spotCount];
        occupied = new bool[spotCount];
        offsetY = transform.position.y;

        CreateRow();
    }

    void CreateRow()
    {
        // Slots alternate left and right, each pair steps down a level, and after levels pairs x
        // widens by horizontalSpacing; x is measured from world 0 while y is offset by the row's
        // y. With spacing 1, verticalSpacing 0.5 and levels 2: slots 0–3 sit at (-0.5, 0), (0.5,
        // 0), (-0.5, -0.5), (0.5, -0.5), and slot 4 at (-1.5, 0).
        float curHorizonStep = horizontalSpacing / 2;
        int curLevel = 1;

        for (int i = 0; i < spotCount; i++)
        {
            Vector2 pos = new Vector2();
            pos.x = curHorizonStep;

            if (i % 2 == 0)
            {
                pos.x *= -1;
            }

            pos.y = (verticalSpacing * (curLevel - 1)) * -1;
            pos.y += offsetY;

            // Converts int to a string.
            // Useful for instantiating new objects:
            // GameObject.name = someInt.ToString();

            GameObject container = new GameObject();
            container.name = i.ToString();
            container.transform.parent = transform;
            container.transform.position = pos;

            spots[i] = container.transform;

            if ((i + 1) % (levels * 2) == 0)
            {
                curHorizonStep += horizontalSpacing;
            }

            if ((i + 1) % 2 == 0)
            {
                curLevel++;
            }

            if(curLevel > levels)
            {
                curLevel = 1;
            }
        }
    }

    public Transform OccupyFirstVacantSpot()
    {
        for (int i = 0; i < spotCount; i++)
        {
            if(!occupied[i])
            {
                occupied[i] = true;
                return spots[i];
            }
        }

        // Throws once all spotCount slots are taken and none has been freed by ClearRow.
        throw new System.Exception("No vacant spots left.");
    }

    public void ClearRow()
    {
        occupied = new bool[spotCount];
    }
}
