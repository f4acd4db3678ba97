/*
 * Three item-composition modes numbered 0 to 2 in order.
 */
using UnityEngine;

public enum ExpandPopComposeItem {

    AllContain,
    AssignItem,
    RandomAssign
}
