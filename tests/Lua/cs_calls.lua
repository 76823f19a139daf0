-- Game scripts' use of the cs table.
return function(go, strings, effect, pack, fileName, path, transform)
	local loaded = { cs.LoadFile(fileName) }
	local found = { cs.PackageFileFindFile(pack, "b.txt") }
	local packed = cs.PackTable("a", 1, "b")
	local array = cs.TableToArray({ "x", go })
	local transforms = cs.TransformTableToArray({ transform, "y" })
	cs.SaveStringToFile(path, "数据")
	cs.SetGlobalString("luaTestKey", "v1")
	local w, h, d = cs.GetGameObjectSize(go)
	return loaded[1], loaded[2], loaded[3], found[1], found[2], found[3],
		cs.FreeGCHandle(loaded[3]), cs.FreeGCHandle(found[3]),
		cs.IsNull(nil), cs.IsNull(go), table.concat({ cs.ArrayToTable(strings) }, ","), table.concat(packed, ","),
		array, transforms, cs.ComputeValue("1+2*3"), cs.TableToHashTable({ k = "v" }), cs.LoadFileToString(path),
		cs.GetGlobalString("luaTestKey"), cs.GetAppPath(), cs.GetCachePath(), cs.GetCurrentPlatform(),
		cs.EnumValue(effect), w + h + d, #cs.NewGUID(), type(cs.GetTimeOfDay())
end
