-- The main script: the game's entry, the script side of every LuaComponent, and the event receiver.

-- Script objects of the LuaComponents, by id.
LuaObjects = {}
local lastId = 0

-- Handlers of the events C# sends, by event code: EventHandlers[code] = function(payload...) end.
EventHandlers = {}

-- Errors C# logged after load, kept for the next report to the server.
ServerLogs = {}

function LuaEntry(uiRoot, aniUIRoot, topUIRoot)
	UIRoot, AniUIRoot, TopUIRoot = uiRoot, aniUIRoot, topUIRoot
end

-- Binds a component to the module its script names ("ui/Login" is module ui.Login): a new object
-- falling back to the module, holding the game object, its object parameters and behaviours.
function LuaComponentAwake(script, tag, gameObject, paramCount, isAlert, ...)
	local typeName = string.gsub(script, "/", ".")
	local obj = setmetatable({ gameObject = gameObject, tag = tag, isAlert = isAlert, params = {}, behaviours = {} },
		{ __index = require(typeName) })
	for i = 1, select("#", ...) do
		if i <= paramCount then
			obj.params[i] = (select(i, ...))
		else
			obj.behaviours[i - paramCount] = (select(i, ...))
		end
	end
	lastId = lastId + 1
	obj.id = lastId
	LuaObjects[lastId] = obj
	if obj.Awake then
		obj:Awake()
	end
	return lastId, typeName
end

local function call(id, method, ...)
	local obj = LuaObjects[id]
	if obj and obj[method] then
		return obj[method](obj, ...)
	end
end

function LuaComponentStart(script, id) call(id, "Start") end
function LuaComponentOnEnable(script, id) call(id, "OnEnable") end
function LuaComponentOnPressed(script, id, pressed) call(id, "OnPress", pressed) end
function LuaComponentOnDisable(script, id) call(id, "OnDisable") end

function LuaComponentOnDestroy(script, id)
	if id then
		call(id, "OnDestroy")
		LuaObjects[id] = nil
	end
end

local function broadcast(method, ...)
	for id in pairs(LuaObjects) do
		call(id, method, ...)
	end
end

function Update(deltaTime) broadcast("Update", deltaTime) end
function LateUpdate() broadcast("LateUpdate") end
function FixedUpdate() broadcast("FixedUpdate") end
function LuaApplicationQuit() broadcast("OnApplicationQuit") end

function OnEvent(code, ...)
	local handler = EventHandlers[code]
	if handler then
		handler(...)
	end
end

function SendLogToServer(message)
	table.insert(ServerLogs, message)
end
