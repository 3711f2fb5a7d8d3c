/*
 * Counts the Battery-tagged colliders inside this trigger; occupied is true while the count is
 * nonzero.
 */
using UnityEngine;
using DalmeRex;

public class ExportTrigger : MonoBehaviour {

    public bool occupied { get { if (entryCount == 0) { return false; } else return true; } }
    public int entryCount = 0;

    private void OnTriggerEnter2D(Collider2D collision) {
        // Only colliders tagged "Battery" change the count.
        if (collision.tag == "Battery") {
            entryCount++;
        }
    }

    private void OnTriggerExit2D(Collider2D collision) {
        if (collision.tag == "Battery") {
            entryCount--;
        }
    }
}
