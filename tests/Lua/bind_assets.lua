-- Game scripts' use of the LZMA, AssetFileManager, AssetBundleManager, AssetBundleUpdator and
-- ObbDownloader bindings.
return function()
	local packed = LZMA.Compress({ 5, 6, 7, 6, 5 })
	local unpacked = LZMA.Decompress(packed)
	ObbDownloader.blockSize = 4096
	local _, newError = pcall(AssetBundleManager.New, 1)
	local updator = AssetBundleUpdator.New()
	return unpacked.Length, unpacked[2], AssetFileManager.IsPIPLZ(packed), AssetFileManager.IsPIPLZ({ 1, 2 }),
		ObbDownloader.New().blockSize, newError, updator, AssetBundleUpdator.getUpdateCount(),
		AssetBundleManager.GetClassType(), AssetFileManager.GetClassType(), LZMA.GetClassType()
end
