using UnityEngine;

using IO = System.IO;
using Drarevio.Core.Data;
using Drarevio.Library.Data;
using Drarevio.Library.Pattern;
using Drarevio.Library.Pattern.Command;
using Drarevio.Debug;
using Drarevio.Library;
using Drarevio.Library.Cache;
using Drarevio.Library.Localization;
using Drarevio.Library.Math;
using Drarevio.Library.Initializer;
using Drarevio.Game.LionRush.Message;

/// <summary>
/// Empty class with no members; nothing in it holds state or behaviour.
/// </summary>
public class LoadingRoot
{
}
