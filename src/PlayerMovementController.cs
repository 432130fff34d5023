/*
 * Moves a player ship horizontally from the Horizontal axis within fixed x bounds and tilts it
 * toward the direction of travel; once the ship is dead, input stops updating and the last value
 * keeps being applied.
 */
using UnityEngine;

public class PlayerMovementController : MonoBehaviour
{
    [SerializeField] private float speed;
    [SerializeField] private float leftBoundX;
    [SerializeField] private float rightBoundX;
    [SerializeField] private float tiltDegrees;

    float moveInput;

    // Update is called once per frame
    void Update()
    {
        GetInput();
        Move();
        TiltShip();
    }

    void GetInput()
    {
        if(!gameObject.GetComponent<PlayerCollision>().getDead())
        {
            moveInput = Input.GetAxisRaw("Horizontal");
        }
    }

    void Move()
    {
        // Calculate x position.
        float x = moveInput * speed * Time.deltaTime;

        // Move to new x position.
        float posX = RestrictXPosToBoundaries(transform.position.x + x);
        transform.position = new Vector2(posX, transform.position.y);
    }

    void TiltShip()
    {
        transform.rotation = Quaternion.Euler(0, 0, Mathf.LerpAngle(transform.eulerAngles.z, -tiltDegrees * moveInput, (tiltDegrees * Time.deltaTime) * .5f));
    }

    float RestrictXPosToBoundaries(float posX)
    {
        // With two ships, the right-hand ship's left bound and the left-hand ship's right bound
        // each move 0.72 units inward.
        return Mathf.Clamp(posX, leftBoundX + ((PlayerCount() > 1 && IsSecondShip()) ? .72f : 0f), rightBoundX - ((PlayerCount() > 1 && !IsSecondShip()) ? .72f : 0f));
    }

    int PlayerCount()
    {
        return GameObject.FindGameObjectsWithTag("Player").Length;
    }

    bool IsSecondShip()
    {
        GameObject[] ships = GameObject.FindGameObjectsWithTag("Player");

        if(ships.Length == 1)
        {
            return false;
        }

        GameObject otherShip = gameObject.Equals(ships[0])? ships[1]: ships[0];

        // The ship further right counts as the second ship.
        return gameObject.transform.position.x > otherShip.transform.position.x;
    } 
}
