using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public delegate void Callback(object[] args);
