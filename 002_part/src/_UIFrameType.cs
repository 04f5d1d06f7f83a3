using UnityEngine;
using System.Collections;

// Values passed to UIFrameObject by UIFrameProcess.

// The carousel tab: selectTab.
public enum _SelectType { SelectType_Rod = 0, SelectType_Line, SelectType_Lure, SelectType_Item }

// Which label SetTextIndex fills.
public enum _TextType { TextType_Name = 0, TextType_Param }

// The info layout: rods and lines, or lures and items.
public enum _UIFrameType { FrameType_Rod = 0, FrameType_Lure }

// Parameter label ids; name labels use 1 rod, 2 line, 3 lure, -1 none.
public enum _Text { text_DurabilityMax = 4, text_LineMax, text_HaveCountMax }
