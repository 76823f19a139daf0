-- Game scripts' use of the GameConfig, GameMain, DebugUI and RandomLop bindings.
return function(debugA, debugB)
	GameConfig.Version = "3.1"
	GameMain.loadedOK = true
	DebugUI.networkDelay = 42
	local random = RandomLop.New(7)
	local _, newError = pcall(RandomLop.New, "seed")
	local _, noConstructor = pcall(GameConfig.New)
	local pair = { debugA, debugB }
	return GameConfig.Version, GameConfig.encodeASCII("é"), random:nextInt(100), newError, noConstructor,
		GameMain.GetClassType(), DebugUI.GetClassType(), RandomLop.GetClassType(), debugA == debugB,
		function() return pair[1] == pair[2], rawequal(pair[1], pair[2]) end
end
