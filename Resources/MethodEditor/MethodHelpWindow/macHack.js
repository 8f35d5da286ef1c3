// The method help window's change to the help site's page on the Mac: a link into the documentation's space
// (%domain%, put in by the window) goes to that page's anchor here; other links keep their host, and the
// window opens them in the browser.
(function (domain) {
    var links = document.getElementsByTagName('a');
    for (var i = 0; i < links.length; i++) {
        var href = links[i].getAttribute('href');
        if (href && href.indexOf(domain) === 0)
            links[i].setAttribute('href', '#' + href.substring(domain.length).split('#').pop());
    }
})('%domain%');
