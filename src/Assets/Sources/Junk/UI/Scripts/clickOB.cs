/*
 * Declares a callback type that receives the GameObject of a click.
 */
using UnityEngine;

public delegate void clickOB(GameObject ob);
