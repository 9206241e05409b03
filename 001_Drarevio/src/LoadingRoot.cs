/*
 * Declares LoadingRoot as a class with no fields, methods or state.
 */
using UnityEngine;

using IO = System.IO;
using Drarevio.Library.Data;
using Drarevio.Library.Pattern;
using Drarevio.Debug;
using Drarevio.Library;
using Drarevio.Library.Localization;
using Drarevio.Library.Initializer;
using Drarevio.Game.LionRush.Message;

public class LoadingRoot
{
}
