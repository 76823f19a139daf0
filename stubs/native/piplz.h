/* PIPLZ layout shared by liblzma.so and libulua.so: "PIPLZ", the unpacked size as 4 big-endian bytes, then an LZMA stream (.lzma form, xz liblzma). */
#include <lzma.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

/* Runs s over all of in. Output goes to out (cap bytes) or, when f is given, to f in chunks.
   Returns 0 when the stream ends, 9 when out is too small, 1 on any other error; *done gets the bytes written. */
static int piplz_run(lzma_stream *s, const uint8_t *in, size_t inlen, uint8_t *out, size_t cap, FILE *f, size_t *done)
{
	uint8_t chunk[65536];
	int full = 0;
	lzma_ret r;
	s->next_in = in;
	s->avail_in = inlen;
	s->next_out = f ? chunk : out;
	s->avail_out = f ? sizeof chunk : cap;
	do
	{
		r = lzma_code(s, LZMA_FINISH);
		if (f && (s->avail_out == 0 || r == LZMA_STREAM_END))
		{
			size_t n = sizeof chunk - s->avail_out;
			if (fwrite(chunk, 1, n, f) != n)
				r = LZMA_PROG_ERROR;
			s->next_out = chunk;
			s->avail_out = sizeof chunk;
		}
		else if (!f && r == LZMA_BUF_ERROR && s->avail_out == 0 && !full)
		{
			/* out is full, but the stream may still end without more output (its end marker):
			   one spare byte tells. */
			full = 1;
			s->next_out = chunk;
			s->avail_out = 1;
			r = LZMA_OK;
		}
	} while (r == LZMA_OK);
	*done = s->total_out;
	lzma_end(s);
	if (r == LZMA_STREAM_END && (f || *done <= cap))
		return 0;
	return full ? 9 : 1;
}

static int piplz_decode(const uint8_t *in, size_t inlen, uint8_t *out, size_t cap, FILE *f, size_t *done)
{
	lzma_stream s = LZMA_STREAM_INIT;
	if (inlen < 9 || memcmp(in, "PIPLZ", 5) || lzma_alone_decoder(&s, UINT64_MAX) != LZMA_OK)
		return 1;
	return piplz_run(&s, in + 9, inlen - 9, out, cap, f, done);
}
