-- Script module for the LuaComponent tests: logs every hook it gets in ProbeLog.
local Probe = {}

local function log(self, text)
	ProbeLog = ProbeLog or {}
	table.insert(ProbeLog, text)
end

function Probe:Awake()
	ProbeParams, ProbeBehaviours = self.params, self.behaviours
	log(self, string.format("Awake %s %s %d %d", self.tag, tostring(self.isAlert), #self.params, #self.behaviours))
end

function Probe:Start() log(self, "Start") end
function Probe:OnEnable() log(self, "OnEnable") end
function Probe:OnPress(pressed) log(self, "OnPress " .. tostring(pressed)) end
function Probe:OnDisable() log(self, "OnDisable") end
function Probe:OnDestroy() log(self, "OnDestroy") end

return Probe
