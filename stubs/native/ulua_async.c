/* Stand-in for the game's native library "ulua" (libulua.so), part: PIPLZ decompression and asynchronous file saving, each request found by its key. */
#include "piplz.h"
#include <pthread.h>
#include <stdlib.h>

typedef struct Request
{
	int key;
	int finished;
	int started;
	int result;
	uint8_t *in;     /* own copy of the caller's data */
	size_t inlen;
	char *path;
	pthread_t thread;
	struct Request *next;
} Request;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Request *requests;
static int lastKey;

static void *save_work(void *arg)
{
	Request *r = arg;
	FILE *f = fopen(r->path, "wb");
	int ok = f && fwrite(r->in, 1, r->inlen, f) == r->inlen;
	if (f && fclose(f) != 0)
		ok = 0;
	r->result = ok ? 0 : -1;
	__atomic_store_n(&r->finished, 1, __ATOMIC_RELEASE);
	return NULL;
}

/* A new request under the next key, with its own copy of the data and path when given; NULL if out of memory. */
static Request *add(const uint8_t *in, size_t inlen, const char *path)
{
	Request *r = calloc(1, sizeof *r);
	if (!r || (in && !(r->in = malloc(inlen + 1))) || (path && !(r->path = strdup(path))))
	{
		if (r)
		{
			free(r->in);
			free(r);
		}
		return NULL;
	}
	if (in)
		memcpy(r->in, in, inlen);
	r->inlen = inlen;
	pthread_mutex_lock(&lock);
	r->key = ++lastKey;
	r->next = requests;
	requests = r;
	pthread_mutex_unlock(&lock);
	return r;
}

static Request *find(int key)
{
	Request *r;
	pthread_mutex_lock(&lock);
	for (r = requests; r && r->key != key; r = r->next)
	{
	}
	pthread_mutex_unlock(&lock);
	return r;
}

/* An unknown key counts as finished and failed, so a caller's wait ends. */
static int check_finished(int key)
{
	Request *r = find(key);
	return r ? __atomic_load_n(&r->finished, __ATOMIC_ACQUIRE) : 1;
}

static int get_result(int key)
{
	Request *r = find(key);
	return r && __atomic_load_n(&r->finished, __ATOMIC_ACQUIRE) ? r->result : -1;
}

static void free_request(int key)
{
	Request **p, *r = NULL;
	pthread_mutex_lock(&lock);
	for (p = &requests; *p; p = &(*p)->next)
	{
		if ((*p)->key == key)
		{
			r = *p;
			*p = r->next;
			break;
		}
	}
	pthread_mutex_unlock(&lock);
	if (!r)
		return;
	if (r->started)
		pthread_join(r->thread, NULL);
	free(r->in);
	free(r->path);
	free(r);
}

/* Decompression writes into the caller's array, which the runtime may move once the call returns, so it is
   done within the call and the request is finished at its first check. */
int lzma_decompress_async(const uint8_t *indata, uint32_t inlen, uint8_t *outdata, uint32_t outlen)
{
	size_t done;
	int result = piplz_decode(indata, inlen, outdata, outlen, NULL, &done);
	Request *r = add(NULL, 0, NULL);
	if (!r)
		return -1;
	r->result = result;
	r->finished = 1;
	return r->key;
}

int lzma_decompress_check_finished(int key) { return check_finished(key); }
int lzma_decompress_get_result(int key) { return get_result(key); }
void lzma_decompress_free_request(int key) { free_request(key); }

int save_file_async(const char *path, const uint8_t *data, uint32_t len)
{
	Request *r = add(data, len, path);
	if (!r)
		return -1;
	r->started = pthread_create(&r->thread, NULL, save_work, r) == 0;
	if (!r->started)
	{
		r->result = -1;
		r->finished = 1;
	}
	return r->key;
}

int save_file_check_finished(int key) { return check_finished(key); }
int save_file_get_result(int key) { return get_result(key); }
void save_file_free_request(int key) { free_request(key); }
