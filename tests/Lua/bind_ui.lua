-- Game scripts' use of the LuaComponent, TweenTransform, TweenSliderValue, LuaHelper and UIFactory
-- bindings.
return function(comp, other, tween, params, go, widget)
	comp.luaTag = "from Lua"
	comp.luaGoParams = params
	tween.parentWhenFinished = true
	local _, noConstructor = pcall(TweenTransform.New)
	local _, badLoad = pcall(LuaHelper.Load)
	local pair = { comp, other }
	local position = LuaHelper.GetNGUIFullScreenPos(widget)
	return comp.luaTag, comp.luaGoParams == params, comp.isAlert, tween.parentWhenFinished, noConstructor, badLoad,
		LuaHelper.genLong(1, 2), UIFactory.isCache(go), TweenSliderValue.GetClassType(),
		LuaComponent.GetClassType(), comp == other, position.x, position.y,
		function() return pair[1] == pair[2], rawequal(pair[1], pair[2]) end
end
