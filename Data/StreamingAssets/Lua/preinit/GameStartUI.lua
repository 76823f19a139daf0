-- The start screen (GameStartUI): it hands over to the game at its start.
GameStartUI = {}

function GameStartUI_Awake(...)
	GameStartUI.behaviours = { ... }
end

function GameStartUI_Start()
	GameMain.DoStart3()
end

function GameStartUI_Update()
end

-- Message box answers arrive here: 10 for yes, 11 for no, with the box's game object.
function GameStartUI_Event(code, arg)
	GameStartUI.lastEvent, GameStartUI.lastArg = code, arg
end

function GameStartUI_Destroy()
	GameStartUI.behaviours = nil
end
