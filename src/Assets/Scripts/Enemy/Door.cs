/*
 * Door that, once EnableEvent has subscribed it to ColorTest.onOpenDoor, slides upward when opened
 * and destroys itself two seconds later.
 */
using UnityEngine;
using System.Collections;

public class Door : MonoBehaviour {

    private bool open;

    public void EnableEvent()
    {
        ColorTest.onOpenDoor += HandleonOpenDoor;
    }

    void OnDisable()
    {
        ColorTest.onOpenDoor -= HandleonOpenDoor;
    }

    void OnDestroy()
    {
        ColorTest.onOpenDoor -= HandleonOpenDoor;
    }

    void HandleonOpenDoor()
    {
        open = true;
        StartCoroutine("DestDoor");
    }

    void Update () 
    {
        if(open)
        {
            // The target is recomputed as 5 above the current position each frame, so the door
            // rises steadily at 4 units per second, about 8 units before DestDoor removes it.
            // timeScale is forced to 1 every frame while the door is open.
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 5, 0), 4* Time.deltaTime);
            Time.timeScale = 1f;
        }
    }

    IEnumerator DestDoor()
    {
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }
}
