using System.Runtime.CompilerServices;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
