/*
 * Holds the QueueHttpController reference that Scene wires in.
 */
using UnityEngine;

public class PersistencyManager : MonoBehaviour
{
    public QueueHttpController queueHttpController;
}
