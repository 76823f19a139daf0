/*
 * Event handler signature taking the sender and a standard EventArgs payload.
 */
using System;

public delegate void CommonEventHandler(object sender, EventArgs e);
