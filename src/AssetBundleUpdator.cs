/*
 * Runs a three-phase hot update of the files under AssetFileManager.downloadPath, with each phase
 * run as a Unity coroutine on GameMain.Instance. CheckUpdate compares the server's update time
 * with the stored one; when they differ, it gets a list of operations from the server and fills
 * the parallel op arrays. DoDownload consumes those arrays, saves each fetched payload to a temp
 * file and queues it in the three pending lists. DoApplyChanges then writes or patches each file
 * and verifies its MD5. Progress is kept in versionsTable (saved as versions.xml) and in the
 * "pending_changes" file, so an interrupted run can resume; callers poll updateStatus between
 * phases.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class AssetBundleUpdator
{
    /// <summary>
    /// Sum of opSizes for the current operation list, recomputed by CheckUpdate; the finish size is
    /// compared against it for progress.
    /// </summary>
    private static int updateTotalSize;

	/// <summary>
	/// -1 before any phase has run, 0 while a phase is running, 1 when it succeeded, -2 when it
	/// failed, in which case updateErrorMessage has been set.
	/// </summary>
	public static int updateStatus = -1;
	public static string updateErrorMessage = "update failed"; // 更新失败的错误信息
	/// <summary>
	/// Base URL prefixed to "project/model/name" for downloads; first taken from the
	/// latest-update-time reply, then replaced by the first string of the compare reply.
	/// </summary>
	private static string downloadURL = null;
    private static string downloadProjectName = null;
    private static string downloadModel = null;
	private static string serverUpdateTime = null; // 服务器最新更新时间

    /// <summary>
    /// Parallel arrays filled by CheckUpdate: index i holds the operation type, relative path,
    /// target MD5, URL and size of one operation; null when there is nothing to do.
    /// </summary>
    private static String[] ops = null;
    private static String[] opPaths = null;
    private static String[] opMd5s = null;
    private static String[] opUrls = null;
    private static int[] opSizes = null;

	private static int updateFinishSize = 0;
	/// <summary>
	/// The three lists are parallel: index i holds an operation type, its relative file path and
	/// the temp file holding its downloaded data.
	/// </summary>
	private static ArrayList pendingChanges = new ArrayList(); // 待处理的变更
	private static ArrayList pendingChangeFiles = new ArrayList(); // 待处理的变更文件
	private static ArrayList pendingChangeDatas = new ArrayList(); // 待处理的变更数据

	private static int totalChanges = 0;  // 总共有多少个待处理变更

	/// <summary>
	/// Serializes versionsTable as the magic chars B, I, N, D, an entry count, and then key/value
	/// UTF pairs followed by two trailer pairs.
	/// </summary>
	protected static byte[] GetVersionsData()
	{
		MemoryStream fs = new MemoryStream(300000);
		MyBinaryWriter bw = new MyBinaryWriter(fs);

		// magic
		bw.Write('B');
		bw.Write('I');
		bw.Write('N');
		bw.Write('D');

		// count
		bw.WriteInt(AssetFileManager.versionsTable.Count + 2);

		// items
		foreach (string file in AssetFileManager.versionsTable.Keys)
		{
			bw.WriteUTF(file);
			bw.WriteUTF((String)AssetFileManager.versionsTable[file]);
		}

		bw.WriteUTF("store_update_time");
		bw.WriteUTF(AssetFileManager.storeUpdateTime);

		bw.WriteUTF("last_client_version");
		bw.WriteUTF(GameConfig.Version);

		bw.Close();

		return fs.ToArray();
	}


	public static void SaveVersions()
	{
		File.WriteAllBytes(AssetFileManager.downloadPath + "versions.xml", GetVersionsData());
	}

	protected static IEnumerator SaveVersionsAsync()
	{
		string fullPath = AssetFileManager.downloadPath + "versions.xml";
		byte[] data = GetVersionsData();
		// Receives the outcome from SaveFileAsync; it is not read afterwards.
		bool[] result = new bool[1];

		yield return GameMain.Instance.StartCoroutine(AsyncUtil.SaveFileAsync(fullPath, data, result));
	}


	/// <summary>
	/// Reads back exactly the layout written by SavePendingChanges (count, then three strings per
	/// entry); if there is no file, the lists stay empty.
	/// </summary>
	protected static void LoadPendingChanges()
	{
		pendingChanges.Clear();
		pendingChangeFiles.Clear();
		pendingChangeDatas.Clear();

		byte[] buff = AssetFileManager.LoadDownloadFile("pending_changes");
		if (buff == null)
			return;

		MyBinaryReader br = new MyBinaryReader(new MemoryStream(buff));
		int count = br.readInt();

		for (int i = 0; i < count; i++)
		{
			pendingChanges.Add(br.readUTF());
			pendingChangeFiles.Add(br.readUTF());
			pendingChangeDatas.Add(br.readUTF());
		}

		br.Close();
	}

	/// <summary>
	/// Writes the current pending lists as a count followed by op, path and data-file triples. It
	/// is called as a checkpoint during downloading and applying.
	/// </summary>
	protected static void SavePendingChanges()
	{
		MemoryStream fs = new MemoryStream(30000);
		MyBinaryWriter bw = new MyBinaryWriter(fs);

		bw.WriteInt(pendingChanges.Count);
		for (int i = 0; i < pendingChanges.Count; i++)
		{
			bw.WriteUTF((string)pendingChanges[i]);
			bw.WriteUTF((string)pendingChangeFiles[i]);
			bw.WriteUTF((string)pendingChangeDatas[i]);
		}

		bw.Close();

		File.WriteAllBytes(AssetFileManager.downloadPath + "pending_changes", fs.ToArray());
	}


    /// <summary>
    /// Fetches a single file on demand using the base URL, project and model set by CheckUpdate. On
    /// any failure, output[0] is left untouched, so the caller must check it for null.
    /// </summary>
    public static IEnumerator DownloadRemoteAssetBundle(string name, object[] output)
    {
        string url = downloadURL + downloadProjectName + "/" + downloadModel + "/" + name;
        Debuger.LogLoaderFormat("Try download {0}", url);
        WWW downReq = new WWW(url);
        yield return downReq;

        if(!downReq.isDone || !string.IsNullOrEmpty(downReq.error))
        {
            Debuger.LogLoaderFormat("download fail: {0}", url);
            downReq.Dispose();
            yield break;
        }

        byte[] data = downReq.bytes;

        // Compressed payloads are decompressed here so that the bytes returned in output[0] are
        // the usable content.
        if (AssetFileManager.IsPIPLZ(data))
        {
            object[] result = new object[1];
            yield return GameMain.Instance.StartCoroutine(AsyncUtil.LZMADecompressAsync(data, result));
            data = result[0] as byte[];
            if (data == null)
            {
                downReq.Dispose();
                yield break;
            }
        }

        yield return GameMain.Instance.StartCoroutine(doFileUpdateAsync(name, data));

        // For ".dat" files the MD5 is taken over the raw downloaded bytes; for others it is taken
        // over the decompressed data.
        if (name.EndsWith(".dat"))
            AssetFileManager.versionsTable[name] = SimpleMD5.md5(downReq.bytes);
        else
            AssetFileManager.versionsTable[name] = SimpleMD5.md5(data);

        // Batches saves of versions.xml: every 10th download saves immediately, while others start
        // CheckSaveVersions, which saves after 10 seconds if any changes are still unsaved.
        versionChangeCount ++;
        if(versionChangeCount >= 10)
        {
            versionChangeCount = 0;
            yield return GameMain.Instance.StartCoroutine(SaveVersionsAsync());
        }
        else
        {
            GameMain.Instance.StartCoroutine(CheckSaveVersions());
        }

        output[0] = data;
        downReq.Dispose();
    }

    private static int versionChangeCount = 0;

    /// <summary>
    /// Several of these may be waiting at once; the first to wake resets the counter, so the later
    /// ones find it at 0 and skip the save.
    /// </summary>
    private static IEnumerator CheckSaveVersions()
    {
        yield return new WaitForSeconds(10);
        if(versionChangeCount > 0)
        {
            versionChangeCount = 0;
            yield return GameMain.Instance.StartCoroutine(SaveVersionsAsync());
        }
    }

    // 检查更新
    public static IEnumerator CheckUpdate(String url, string projectName, string model)
	{
        downloadProjectName = projectName;
        downloadModel = model;
	
        updateStatus = 0;

        if (GameConfig.LocalMode)
        {
            updateStatus = 1;
            yield break;
        }

		LoadPendingChanges();
	
		// 先查服务器端最新版本
        string glutUrl = url + "/latestupdatetime?project=" + WWW.EscapeURL(projectName) + "&model=" + WWW.EscapeURL(model);

        WWW glutreq = new WWW(glutUrl);
        yield return glutreq;
        if (!string.IsNullOrEmpty(glutreq.error))
        {
            Debuger.LogError("Get server update time failed: " + glutreq.error);
            updateStatus = -2;
            updateErrorMessage = "Check update time error：" + glutreq.error + "/" + url;
            glutreq.Dispose();
            yield break;
        }
        
		if (!glutreq.isDone)
        {
            Debuger.LogError("Get server update time failed: unknown error");
            updateStatus = -2;
            updateErrorMessage = "Check update time error: timeout/" + url;
            glutreq.Dispose();
            yield break;
        }

		string retTxt = glutreq.text;
		// The reply text is the base URL, a newline and the server's update time.
		int pos = retTxt.IndexOf('\n');
		downloadURL = retTxt.Substring(0, pos);
		serverUpdateTime = retTxt.Substring(pos + 1);

		// Matching times mean nothing changed; clearing ops makes getUpdateCount return 0.
		if (serverUpdateTime == AssetFileManager.storeUpdateTime)
		{
			Debuger.Log("Server not changed");
			ops = null;

			updateStatus = 1;
			glutreq.Dispose();
			yield break;
		}

		glutreq.Dispose();

        // 发送待比较版本数据
        // 版本数据格式：原下载URL，操作个数，操作...
        // 操作格式：操作类型（delete, update, patch），文件路径，文件MD5，文件URL，文件大小

        if (GameConfig.LocalMode)
        {
            updateStatus = 1;
            yield break;
        }

        // 从外部存储读取上次的版本文件
        WWW vcreq = null;
        byte[] updateData = null;

        // An empty stored time marks the first update. It tries a cheap compare that sends only
        // the MD5 of the bundled versions.xml, and it falls back to the full compare below if that
        // file is missing or the request fails.
        if (AssetFileManager.storeUpdateTime == string.Empty) // 第一次热更，版本文件使用外部文件
        {
            Debuger.Log("Begin simple version compare");
            byte[] versionData = AssetFileManager.LoadFileSync("versions.xml");
            if (versionData != null)
            {
                string versionMD5 = Util.md5(versionData);

                string cmpUrl = url + "/versioncompare_s?project=" + WWW.EscapeURL(projectName) + "&model=" + WWW.EscapeURL(model) + "&version=" + WWW.EscapeURL(versionMD5);
                vcreq = new WWW(cmpUrl);
                yield return vcreq;

                if (!string.IsNullOrEmpty(vcreq.error) || !vcreq.isDone)
                {
                    Debuger.Log("Simple version compare failed");
                }
                else
                {
                    updateData = vcreq.bytes;
                }

                vcreq.Dispose();
            }
        }

        // The full compare posts every path/MD5 pair from versionsTable, LZMA-compressed at level
        // 1 to keep the upload small.
        if (updateData == null)
        {
            // 格式：文件数量，每行一个文件
            MemoryStream ms = new MemoryStream();
            MyBinaryWriter bw = new MyBinaryWriter(ms);
            bw.WriteInt(AssetFileManager.versionsTable.Count);

            foreach (string path in AssetFileManager.versionsTable.Keys)
            {
                String md5 = (String)AssetFileManager.versionsTable[path];

                bw.WriteUTF(path);
                bw.WriteUTF(md5);
            }
            bw.Flush();

            // 返回数据格式：操作类型（delete, update, patch），操作对象路径，操作对象md5，操作对象文件名，操作对象大小
            byte[] postData = ms.ToArray();
            LZMA.SetCompressLevel(1);
            postData = LZMA.Compress(postData);

            Debuger.LogFormat("Begin version compare, data length={0}", postData.Length);

            string cmpUrl = url + "/versioncompare?project=" + WWW.EscapeURL(projectName) + "&model=" + WWW.EscapeURL(model);
            vcreq = new WWW(cmpUrl, postData);
            yield return vcreq;

            if (!string.IsNullOrEmpty(vcreq.error))
            {
                Debuger.LogError("Version compare failed: " + vcreq.error);
                updateStatus = -2;
                updateErrorMessage = "Compare failed：" + vcreq.error + "/" + url;
                vcreq.Dispose();
                yield break;
            }

            if (!vcreq.isDone)
            {
                Debuger.LogError("Version compare failed: unknown error");
                updateStatus = -2;
                updateErrorMessage = "Compare failed: timeout/" + url;
                vcreq.Dispose();
                yield break;
            }

            updateData = vcreq.bytes;

            vcreq.Dispose();
        }

        Debuger.Log("Version compare ok");


        // 分解返回数据
        byte[] opData = LZMA.Decompress(updateData);
        MyBinaryReader br = new MyBinaryReader(new MemoryStream(opData));
        downloadURL = br.readUTF();
        int opCount = br.readInt();

        ops = new String[opCount];
        opPaths = new String[opCount];
        opMd5s = new String[opCount];
        opUrls = new String[opCount];
        opSizes = new int[opCount];

        for (int i = 0; i < opCount; i++)
        {
            ops[i] = br.readUTF();
            opPaths[i] = br.readUTF();
            opMd5s[i] = br.readUTF();
            opUrls[i] = br.readUTF();
            opSizes[i] = br.readInt();
        }

        updateTotalSize = 0;
        for (int i = 0; i < opSizes.Length; i++)
        {
            updateTotalSize += opSizes[i];
        }

        updateFinishSize = 0;

        updateStatus = 1; // 发现有新版本
        Debuger.Log(opCount + " update operations");
		// With no operations, the new server time is recorded right away, so the next check stops
		// early at the time comparison.
		if (opCount == 0)
		{
			AssetFileManager.storeUpdateTime = serverUpdateTime;
			GameMain.Instance.StartCoroutine(SaveVersionsAsync());
		}

    }

    public static void CheckUpdateAsync(string url, string projectName, string model)
    {
        GameMain.Instance.StartCoroutine(CheckUpdate(url, projectName, model));
    }


    // 获取更新资源数量
    public static int getUpdateCount()
    {
        return ops == null ? 0 : ops.Length;
    }

    // 获取更新资源总大小
    public static int getUpdateTotalSize()
    {
        return updateTotalSize;
    }

    // 获取已完成的资源大小
    public static int getUpdateFinishSize()
    {
        return updateFinishSize;
    }

    // 实际下载更新资源
    public static IEnumerator DoDownload()
    {
        updateStatus = 0;

        if (GameConfig.LocalMode)
        {
            updateStatus = 1;
            yield break;
        }

		// 创建临时文件目录
		string tmpFileDir = AssetFileManager.downloadPath + "update_tmp";
		Directory.CreateDirectory(tmpFileDir);

        ArrayList waitingIndex = new ArrayList();
        ArrayList waitingTasks = new ArrayList();
		ArrayList waitingStartTimes = new ArrayList();

		int changeBytes = 0;

		// The loop runs one step past the last operation; on that step, i-- and a yield keep it
		// polling until every in-flight request has finished.
		for (int i = 0; i <= ops.Length; i++)
        {
            // Each pass checks every in-flight request for an error, completion or timeout before
            // the next operation is started.
            for (int j = 0; j < waitingTasks.Count; j++)
            {
                WWW req = (WWW)waitingTasks[j];

                // 检查错误
                if (!string.IsNullOrEmpty(req.error))
                {
                    int reqIndex = (int)waitingIndex[j];
                    Debuger.LogError("download fail " + opUrls[reqIndex]);
					updateStatus = -2;
					updateErrorMessage = "Download failed：" + opUrls[reqIndex];
					foreach (WWW task in waitingTasks)
						task.Dispose();
					SaveVersions();
					SavePendingChanges();
					yield break;
                }
              
                // 采集已完成的任务
                if (req.isDone)
                {
                    int reqIndex = (int)waitingIndex[j];
                    Debuger.Log("download over " + opUrls[reqIndex]);
					pendingChanges.Add(ops[reqIndex]);
					pendingChangeFiles.Add(opPaths[reqIndex]);
					
					// 发生变化就存个文件
					string tmpFilePath = tmpFileDir + "/" + (int)(Time.realtimeSinceStartup * 1000);
					while (File.Exists(tmpFilePath))
						tmpFilePath += "_";
					File.WriteAllBytes(tmpFilePath, req.bytes);
					pendingChangeDatas.Add(tmpFilePath);

					// The target MD5 is recorded at download time; DoApplyChanges later verifies
					// the written file against it.
					AssetFileManager.versionsTable[opPaths[reqIndex]] = opMd5s[reqIndex];
					changeBytes += req.bytes.Length;
					req.Dispose();

                    updateFinishSize += opSizes[reqIndex];

                    waitingIndex.RemoveAt(j);
                    waitingTasks.RemoveAt(j);
					waitingStartTimes.RemoveAt(j);
                    // Steps back because RemoveAt shifted the next request into slot j.
                    j--;
                }
                // 超时则重试
                else
                {
                    int reqIndex = (int)waitingIndex[j];
                    int reqSize = opSizes[reqIndex];
                    float startTime = (float)waitingStartTimes[j];
                    // The timeout is 20 seconds plus one second per 5000 bytes, e.g. 40 seconds
                    // for a 100000-byte file. Each retry restarts the timer, with no limit on the
                    // number of retries.
                    if (Time.realtimeSinceStartup - startTime > 20f + reqSize / 5000f) // 超时
                    {
                        // 重新尝试下载
                        req.Dispose();
                        WWW newReq = new WWW(opUrls[reqIndex]);
                        waitingTasks[j] = newReq;
						waitingStartTimes[j] = Time.realtimeSinceStartup;
                    }
                }
            }

            if (i == ops.Length)
            {
                if (waitingTasks.Count == 0)
				{
					updateFinishSize = updateTotalSize;
					break;
				}
				i--;
				yield return null;
            }
            else if (ops[i] == "delete")
            {
                AssetFileManager.versionsTable.Remove(opPaths[i]);
				Debuger.Log("delete " + opPaths[i] + " ok");
            }
            else if (waitingTasks.Count >= 10)
            {
                i--;
                yield return null;
            }
            else
            {
                opUrls[i] = downloadURL + downloadProjectName + "/" + downloadModel + "/" + opUrls[i];
                Debuger.Log("request download " + opUrls[i]);
                int pos = opUrls[i].LastIndexOf("http://");
                if (pos >= 0)
                    opUrls[i] = opUrls[i].Substring(pos);

                WWW newReq = new WWW(opUrls[i]);
                waitingTasks.Add(newReq);
                waitingIndex.Add(i);
				waitingStartTimes.Add(Time.realtimeSinceStartup);
            }

			// Checkpoints versions and pending changes after each 5,000,000 bytes received since
			// the last save.
			if (changeBytes >= 5000000) // 每接收到5MB存盘一次
			{
				SaveVersions();
				SavePendingChanges();
				changeBytes = 0;
			}
        }

		// The server time is stored only after every operation has completed, so an interrupted
		// download is compared again on the next check.
		AssetFileManager.storeUpdateTime = serverUpdateTime;

		SaveVersions();
        SavePendingChanges();

        Debuger.Log("download over");

        ops = null;opPaths=null;opMd5s=null;opUrls=null;opSizes=null;
        updateStatus = 1; // 全部更新完成
    }

    public static void DoDownloadAsync()
    {
        GameMain.Instance.StartCoroutine(DoDownload());
    }


    // 应用更新
    public static IEnumerator DoApplyChanges()
    {
        updateStatus = 0;

		if (GameConfig.LocalMode)
		{
			updateStatus = 1;
			yield break;
		}

		totalChanges = pendingChanges.Count;

		int doneCount = 0;

		while (pendingChanges.Count > 0)
		{
			// 取出一个待处理项目
			string op = (string)pendingChanges[0];
			string opFile = (string)pendingChangeFiles[0];
			string opDataFile = (string)pendingChangeDatas[0];
			pendingChanges.RemoveAt(0);
			pendingChangeFiles.RemoveAt(0);
			pendingChangeDatas.RemoveAt(0);

			// An item whose temp data file no longer exists is skipped without an error.
			if (!File.Exists(opDataFile))
				continue;
			byte[] opData = File.ReadAllBytes(opDataFile);

			if (op == "update")
			{
				Debuger.LogFormat("update {0}", opFile);
				if (!doFileUpdate(opFile, opData))
				{
					updateStatus = -2;
					updateErrorMessage = "Save file failed：" + opFile + "，szie：" + opData.Length;
					onUpdateFailed(opFile, opDataFile);
					yield break;
				}

				Debuger.LogFormat("update {0} ok", opFile);
			}
			else if (op == "patch")
			{
				Debuger.LogFormat("patch {0}", opFile);
				// doFilePatch returns 0 for success, 1 when the patch fails and 2 when the file to
				// patch is absent.
				int patchResult = doFilePatch(opFile, opData);
				if (patchResult == 1)
				{
					updateStatus = -2;
					updateErrorMessage = "File update failed：" + opFile + "，patch size：" + opData.Length;
					onUpdateFailed(opFile, opDataFile);
					yield break;
				}
				else if (patchResult == 2) // 补丁文件所需的原始文件不存在，尝试从内置zip中直接读取
				{
					// Copies the file from the built-in source into the download path and then
					// patches again; anything other than 0 on the retry fails the phase.
					yield return GameMain.Instance.StartCoroutine(CopyInnerFile(opFile));
					patchResult = doFilePatch(opFile, opData);
					if (patchResult != 0)
					{
						updateStatus = -2;
						updateErrorMessage = "File update failed2：" + opFile + "，patch size：" + opData.Length;
						onUpdateFailed(opFile, opDataFile);
						yield break;
					}
				}

				Debuger.Log("patch " + opFile + " ok");
			}

			// 检查更新文件的MD5，确认更新正确
			string newMD5 = Util.md5file(AssetFileManager.downloadPath + opFile);
			string needMD5 = AssetFileManager.versionsTable[opFile] as string;
			if (newMD5 != needMD5)
			{
				byte[] data = File.ReadAllBytes(AssetFileManager.downloadPath + opFile);
				LZMA.SetCompressLevel(5);
				data = LZMA.Compress(data);
				newMD5 = Util.md5(data);
				if (newMD5 != needMD5)
				{
					updateStatus = -2;
					updateErrorMessage = "Verify file failed：" + opFile + ", MD5=" + newMD5 + "/" + needMD5;
					onUpdateFailed(opFile, opDataFile);
					yield break;
				}
			}

			// 更新AssetBundleManager中的缓存信息
			yield return GameMain.Instance.StartCoroutine(AssetBundleManager.OnFileUpdated(opFile));

			// 删除已处理数据
			File.Delete(opDataFile);

			doneCount++;
			// Saves the remaining pending items every 50 items, so a restart resumes near the
			// current position.
			if (doneCount == 50)
			{
				SavePendingChanges();
				doneCount = 0;
			}
		}

		// Every item has been consumed at this point, so the pending file is no longer needed.
		File.Delete(AssetFileManager.downloadPath + "pending_changes");

		Debuger.Log("update over");
		updateStatus = 1; // 全部更新完成
	}

	/// <summary>
	/// Saves progress without the failed item, which was already removed from the lists, and forces
	/// the next check to compare versions with the server again.
	/// </summary>
	protected static void onUpdateFailed(string file, string dataFile)
	{
		AssetFileManager.versionsTable.Remove(file); // 让下一次重新下载
		AssetFileManager.storeUpdateTime = "0123456789"; // 让下次更新时查询服务器版本，并通过服务器检查本地文件
		SaveVersions();
		File.Delete(dataFile);
		SavePendingChanges(); // 保存当前处理进度
	}

	public static void DoApplyChangesAsync()
	{
		GameMain.Instance.StartCoroutine(DoApplyChanges());
	}

	public static int getPendingChanges()
	{
		return pendingChanges.Count;
	}

	public static int getTotalChanges()
	{
		return totalChanges;
	}


    // 判断相对路径是否位于下载目录之内
    private static bool IsUnderDownloadPath(string path)
    {
        string baseDir = Path.GetDirectoryName(Path.GetFullPath(AssetFileManager.downloadPath + "x"));
        string fullPath = Path.GetFullPath(AssetFileManager.downloadPath + path);
        if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            baseDir += Path.DirectorySeparatorChar;
        return fullPath.StartsWith(baseDir, StringComparison.Ordinal);
    }

    // 文件更新函数
    protected static bool doFileUpdate(string path, byte[] data)
    {
        if (!IsUnderDownloadPath(path))
            return false;

        // 创建目录
        if (path.Contains("/"))
        {
            String parPath = path.Substring(0, path.LastIndexOf('/'));
            Directory.CreateDirectory(AssetFileManager.downloadPath + parPath);
        }

        // 解压数据
		if (AssetFileManager.IsPIPLZ(data))
        {
            data = LZMA.Decompress(data);

            if (data == null)
                return false;
        }

        // 写入文件
        String fullpath = AssetFileManager.downloadPath + path;
		File.WriteAllBytes(fullpath, data);

        return true;
    }

	/// <summary>
	/// The same steps as doFileUpdate, but it ends silently on failure, so the caller cannot tell
	/// whether the file was written.
	/// </summary>
	protected static IEnumerator doFileUpdateAsync(string path, byte[] data)
	{
		if (!IsUnderDownloadPath(path))
			yield break;

		// 创建目录
		if (path.Contains("/"))
		{
			String par = path.Substring(0, path.LastIndexOf('/'));
			Directory.CreateDirectory(AssetFileManager.downloadPath + par);
		}

		// 解压数据
		if (AssetFileManager.IsPIPLZ(data))
		{
			data = LZMA.Decompress(data);

			if (data == null)
				yield break;
		}

		// 写入文件
		String fullPath = AssetFileManager.downloadPath + path;
		bool[] result = new bool[1];

		yield return GameMain.Instance.StartCoroutine(AsyncUtil.SaveFileAsync(fullPath, data, result));
	}


    // 增量更新函数
    protected static bool doFilePatchImpl(string unzPath, byte[] patchdata)
    {
        string tmpPath = unzPath + "____tmp";
        string tmpPatchPath = unzPath + "____tmpp";

        File.WriteAllBytes(tmpPatchPath, patchdata);

        if (!LZMA.PatchFile(unzPath, tmpPatchPath, tmpPath))
        {
            File.Delete(tmpPatchPath);
            return false;
        }

        File.Delete(unzPath);
        File.Delete(tmpPatchPath);

        FileInfo tmpInfo = new FileInfo(tmpPath);
        tmpInfo.MoveTo(unzPath);

        return true;
    }

    // 返回0表示成功完成，1表示补丁有错，2表示补丁文件所需的原始文件不存在，尝试从压缩文件中读取
    protected static int doFilePatch(string path, byte[] patchdata)
    {
        if (!IsUnderDownloadPath(path))
            return 1;

        String unzPath = AssetFileManager.downloadPath + path;
        if (File.Exists(unzPath))
        {
            return doFilePatchImpl(unzPath, patchdata) ? 0 : 1;
        }

        return 2;
    }

    /// <summary>
    /// If the built-in file cannot be loaded, nothing is written, so the following patch attempt
    /// returns 2 again and the apply phase fails.
    /// </summary>
    protected static IEnumerator CopyInnerFile(string path)
    {
        LoadFileRequest req = new LoadFileRequest(path);
        yield return GameMain.Instance.StartCoroutine(AssetFileManager.LoadFileAsync(req));

        if (req.data != null)
        {
            doFileUpdate(path, req.data);
        }
    }

}
