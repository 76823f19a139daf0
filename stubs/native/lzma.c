/* Stand-in for the game's native library "lzma" (liblzma.so): PIPLZ through xz liblzma, bsdiff/bspatch through Debian's programs, zip entries through libzip. */
#include "piplz.h"
#include <stdlib.h>
#include <spawn.h>
#include <sys/wait.h>
#include <zip.h>

extern char **environ;

static uint32_t compressLevel = LZMA_PRESET_DEFAULT;

void lzma_set_compress_level(uint32_t level)
{
	compressLevel = level;
}

/* Writes the PIPLZ header and the stream into out (cap bytes) or into f. */
static int piplz_encode(const uint8_t *in, uint32_t inlen, uint8_t *out, size_t cap, FILE *f, size_t *done)
{
	uint8_t head[9] = { 'P', 'I', 'P', 'L', 'Z', inlen >> 24, inlen >> 16, inlen >> 8, inlen };
	lzma_stream s = LZMA_STREAM_INIT;
	lzma_options_lzma opt;
	int ret;
	if (lzma_lzma_preset(&opt, compressLevel) && lzma_lzma_preset(&opt, LZMA_PRESET_DEFAULT))
		return 1;
	if (lzma_alone_encoder(&s, &opt) != LZMA_OK)
		return 1;
	if (f ? fwrite(head, 1, 9, f) != 9 : cap < 9)
	{
		lzma_end(&s);
		return f ? 1 : 9;
	}
	if (!f)
		memcpy(out, head, 9);
	ret = piplz_run(&s, in, inlen, f ? NULL : out + 9, cap - 9, f, done);
	*done += 9;
	return ret;
}

int lzma_compress(const uint8_t *indata, uint32_t inlen, uint8_t *outdata, uint32_t *outlen)
{
	size_t done = 0;
	int ret = piplz_encode(indata, inlen, outdata, *outlen, NULL, &done);
	if (ret == 0)
		*outlen = done;
	return ret;
}

int lzma_decompress(const uint8_t *indata, uint32_t inlen, uint8_t *outdata, uint32_t *outlen)
{
	size_t done = 0;
	int ret = piplz_decode(indata, inlen, outdata, *outlen, NULL, &done);
	if (ret == 0)
		*outlen = done;
	return ret;
}

static uint8_t *read_all(const char *path, size_t *len)
{
	FILE *f = fopen(path, "rb");
	uint8_t *buf = NULL;
	long n;
	if (!f)
		return NULL;
	if (fseek(f, 0, SEEK_END) == 0 && (n = ftell(f)) >= 0 && fseek(f, 0, SEEK_SET) == 0 && (buf = malloc(n + 1)))
	{
		*len = fread(buf, 1, n, f);
		if (*len != (size_t)n)
		{
			free(buf);
			buf = NULL;
		}
	}
	fclose(f);
	return buf;
}

static int file_op(const char *infile, const char *outfile, int compress)
{
	size_t len, done;
	uint8_t *in = read_all(infile, &len);
	FILE *f;
	int ret = 1;
	if (in && (f = fopen(outfile, "wb")))
	{
		ret = compress ? piplz_encode(in, len, NULL, 0, f, &done) : piplz_decode(in, len, NULL, 0, f, &done);
		if (fclose(f) != 0)
			ret = 1;
	}
	free(in);
	return ret;
}

int lzma_compress_file(const char *infile, const char *outfile)
{
	return file_op(infile, outfile, 1);
}

int lzma_decompress_file(const char *infile, const char *outfile)
{
	return file_op(infile, outfile, 0);
}

/* Runs one of Debian's bsdiff programs; 0 when it exits with 0. */
static int run_tool(char *tool, const char *a, const char *b, const char *c)
{
	char *argv[] = { tool, (char *)a, (char *)b, (char *)c, NULL };
	pid_t pid;
	int status;
	if (posix_spawnp(&pid, tool, NULL, NULL, argv, environ) != 0 || waitpid(pid, &status, 0) != pid)
		return -1;
	return WIFEXITED(status) ? WEXITSTATUS(status) : -1;
}

int bsdiff(const char *oldfile, const char *newfile, const char *patchfile)
{
	return run_tool("bsdiff", oldfile, newfile, patchfile);
}

int bspatch(const char *oldfile, const char *patchfile, const char *newfile)
{
	return run_tool("bspatch", oldfile, newfile, patchfile);
}

/* Length of the entry, or -1 when the archive or the entry is missing. */
int getFileLengthFromZip(const char *zipPath, const char *name)
{
	zip_t *z = zip_open(zipPath, ZIP_RDONLY, NULL);
	zip_stat_t st;
	int ret = -1;
	if (!z)
		return -1;
	if (zip_stat(z, name, 0, &st) == 0 && (st.valid & ZIP_STAT_SIZE))
		ret = (int)st.size;
	zip_discard(z);
	return ret;
}

/* Reads the whole entry into outdata (sized by getFileLengthFromZip); returns the bytes read or -1. */
int getFileDataFromZip(const char *zipPath, const char *name, uint8_t *outdata)
{
	zip_t *z = zip_open(zipPath, ZIP_RDONLY, NULL);
	zip_file_t *zf;
	zip_stat_t st;
	int ret = -1;
	if (!z)
		return -1;
	if (zip_stat(z, name, 0, &st) == 0 && (zf = zip_fopen(z, name, 0)))
	{
		ret = (int)zip_fread(zf, outdata, st.size);
		zip_fclose(zf);
	}
	zip_discard(z);
	return ret;
}

/* The game hides its resources with this call. On purpose it is not reproduced: the call binds,
   reports failure and leaves the buffer unchanged. */
int enc_or_dec(uint8_t *data, uint32_t len, uint32_t startInStream)
{
	(void)data;
	(void)len;
	(void)startInStream;
	return -1;
}
