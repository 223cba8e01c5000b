/*
 * Holds a reference to the GameManager and nothing more.
 */
using UnityEngine;

public class HomebarController : MonoBehaviour
{
    public GameManager gameManager;
}
