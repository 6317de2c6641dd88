/*
 * Stand-in for the native kiss_fft library that Linear/src/KissFft.cs imports. The wrapper
 * passes doubles and no kissfft built for doubles is served here, so these six functions keep
 * kiss_fft's calling convention and layout (interleaved re,im; a real transform of n samples has
 * n/2+1 bins; no scaling either way) and hand the transforms on to FFTW in double.
 */
#include <fftw3.h>
#include <pthread.h>
#include <stdlib.h>
#include <string.h>

typedef struct {
    int n;
    int inverse;
    int real;
    double *in;
    double *out;
    fftw_plan plan;
} cfg_t;

/* FFTW's planner is not thread-safe, and each generator slot thread makes its own setups. */
static pthread_mutex_t planner = PTHREAD_MUTEX_INITIALIZER;

static cfg_t *alloc_cfg(int n, int inverse, int real)
{
    if (n <= 0)
        return NULL;
    cfg_t *cfg = calloc(1, sizeof(cfg_t));
    if (!cfg)
        return NULL;
    size_t complexLen = 2 * (size_t)(real ? n / 2 + 1 : n);
    cfg->n = n;
    cfg->inverse = inverse;
    cfg->real = real;
    cfg->in = fftw_malloc(sizeof(double) * (real && !inverse ? (size_t)n : complexLen));
    cfg->out = fftw_malloc(sizeof(double) * (real && inverse ? (size_t)n : complexLen));
    if (cfg->in && cfg->out) {
        pthread_mutex_lock(&planner);
        if (!real)
            cfg->plan = fftw_plan_dft_1d(n, (fftw_complex *)cfg->in, (fftw_complex *)cfg->out,
                                         inverse ? FFTW_BACKWARD : FFTW_FORWARD, FFTW_ESTIMATE);
        else if (!inverse)
            cfg->plan = fftw_plan_dft_r2c_1d(n, cfg->in, (fftw_complex *)cfg->out, FFTW_ESTIMATE);
        else
            cfg->plan = fftw_plan_dft_c2r_1d(n, (fftw_complex *)cfg->in, cfg->out, FFTW_ESTIMATE);
        pthread_mutex_unlock(&planner);
    }
    if (!cfg->plan) {
        fftw_free(cfg->in);
        fftw_free(cfg->out);
        free(cfg);
        return NULL;
    }
    return cfg;
}

static void run(cfg_t *cfg, const double *fin, double *fout, size_t inLen, size_t outLen)
{
    memcpy(cfg->in, fin, sizeof(double) * inLen);
    fftw_execute(cfg->plan);
    memcpy(fout, cfg->out, sizeof(double) * outLen);
}

void *kiss_fft_alloc(int nfft, int inverse_fft, void *mem, size_t *lenmem)
{
    (void)mem; (void)lenmem;
    return alloc_cfg(nfft, inverse_fft, 0);
}

void kiss_fft(void *cfg, const double *fin, double *fout)
{
    cfg_t *c = cfg;
    run(c, fin, fout, 2 * (size_t)c->n, 2 * (size_t)c->n);
}

/* kiss_fft's cleanup frees only its own caches and leaves setups usable; FFTW's cleanup would
 * not, so nothing is freed here. */
void kiss_fft_cleanup(void)
{
}

void *kiss_fftr_alloc(int nfft, int inverse_fft, void *mem, size_t *lenmem)
{
    (void)mem; (void)lenmem;
    return alloc_cfg(nfft, inverse_fft, 1);
}

void kiss_fftr(void *cfg, const double *timedata, double *freqdata)
{
    cfg_t *c = cfg;
    run(c, timedata, freqdata, (size_t)c->n, 2 * (size_t)(c->n / 2 + 1));
}

void kiss_fftri(void *cfg, const double *freqdata, double *timedata)
{
    cfg_t *c = cfg;
    run(c, freqdata, timedata, 2 * (size_t)(c->n / 2 + 1), (size_t)c->n);
}
