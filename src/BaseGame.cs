/*
 * Three static fields hold game-wide state, reachable without creating an instance.
 */
using UnityEngine;

class BaseGame {
    public static bool isMouseDown = false;
    public static bool isRemove = false;
    public static int selectBubbleNum = 0;
}
